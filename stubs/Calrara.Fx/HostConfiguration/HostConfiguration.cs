// Stand-in for the Calrara Fx platform: the host configuration that extensions register their services on.
using System.Reflection;
using Calrara.Fx.Caching;
using Calrara.Fx.Contexts.Scoped;
using Calrara.Fx.EnterpriseProperties;
using Calrara.Fx.Http;
using Calrara.Fx.Http.Internal;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.Fx.Models.EnterpriseProperties;
using Calrara.Fx.Models.Identities;
using Microsoft.Extensions.DependencyInjection;

namespace Calrara.Fx.HostConfiguration;

/// <summary>
/// What an extension (e.g. AddCalraraWcmFx) uses to register its services with the host.
/// </summary>
public interface ICalraraNetStandardConfiguration
{
    /// <summary>
    /// Keeps <paramref name="configure"/>; it runs on the service collection when the service
    /// provider is built.
    /// </summary>
    void ConfigureServices(Action<IServiceCollection> configure);

    /// <summary>
    /// Runs <paramref name="action"/> unless an action of the same code (the same delegate Method,
    /// e.g. the same lambda) already ran for this build, so registering twice registers once.
    /// </summary>
    void RunOneTimeOnly(Action action);
}

/// <summary>
/// The host's configuration: the settings the platform hands to the services (the address of each
/// Calrara service, the enterprise property definitions, the current user and the service's own
/// identity) and the extensions' registrations. BuildServiceProvider registers the platform
/// services, runs every ConfigureServices action and builds the provider.
/// </summary>
public class CalraraNetStandardConfiguration : ICalraraNetStandardConfiguration
{
    private readonly object _lock = new object();
    private readonly List<Action<IServiceCollection>> _configureActions = new List<Action<IServiceCollection>>();
    private readonly HashSet<MethodInfo> _ranOnce = new HashSet<MethodInfo>();
    private readonly Dictionary<Guid, Uri> _baseAddresses = new Dictionary<Guid, Uri>();

    /// <summary>
    /// The definitions IEnterprisePropertyService gives.
    /// </summary>
    public List<EnterprisePropertyDefinition> EnterprisePropertyDefinitions { get; } = new List<EnterprisePropertyDefinition>();

    /// <summary>
    /// The user each new scope starts with (ICalraraScopedContext.CurrentUser); null for none.
    /// </summary>
    public UserIdentity CurrentUser { get; set; }

    /// <summary>
    /// The identity requests carry when they do not run as the current user.
    /// </summary>
    public Identity ServiceIdentity { get; set; } = new Identity("calrara-fx-host");

    /// <summary>
    /// Sets the address of the Calrara service <paramref name="calraraServiceId"/>; relative request
    /// paths are resolved under it (a missing trailing slash is added).
    /// </summary>
    public CalraraNetStandardConfiguration SetServiceBaseAddress(Guid calraraServiceId, Uri baseAddress)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);
        if (!baseAddress.IsAbsoluteUri)
        {
            throw new ArgumentException("A service base address must be absolute.", nameof(baseAddress));
        }
        if (!baseAddress.AbsolutePath.EndsWith('/'))
        {
            baseAddress = new UriBuilder(baseAddress) { Path = baseAddress.AbsolutePath + "/" }.Uri;
        }
        lock (_lock)
        {
            _baseAddresses[calraraServiceId] = baseAddress;
        }
        return this;
    }

    /// <summary>
    /// Sets CurrentUser.
    /// </summary>
    public CalraraNetStandardConfiguration WithCurrentUser(UserIdentity currentUser)
    {
        CurrentUser = currentUser;
        return this;
    }

    public void ConfigureServices(Action<IServiceCollection> configure)
    {
        ArgumentNullException.ThrowIfNull(configure);
        lock (_lock)
        {
            _configureActions.Add(configure);
        }
    }

    public void RunOneTimeOnly(Action action)
    {
        ArgumentNullException.ThrowIfNull(action);
        lock (_lock)
        {
            if (!_ranOnce.Add(action.Method))
            {
                return;
            }
        }
        action();
    }

    /// <summary>
    /// Registers the platform services, runs the ConfigureServices actions in order and builds the
    /// provider (scopes validated). The settings are read now: later changes reach only later
    /// builds.
    /// </summary>
    public IServiceProvider BuildServiceProvider()
    {
        var services = new ServiceCollection();
        List<Action<IServiceCollection>> configureActions;
        lock (_lock)
        {
            _ranOnce.Clear();
            configureActions = _configureActions.ToList();
            var httpClientFactory = new CalraraServiceHttpClientFactory(new Dictionary<Guid, Uri>(_baseAddresses));
            services.AddSingleton(httpClientFactory);
        }

        var definitions = EnterprisePropertyDefinitions.ToList();
        var currentUser = CurrentUser;
        var serviceIdentity = ServiceIdentity ?? throw new InvalidOperationException("The host configuration needs a ServiceIdentity.");

        services.AddSingleton<HttpClientFactoryForCalraraServiceFunc>(sp => sp.GetRequiredService<CalraraServiceHttpClientFactory>().Create);
        services.AddSingleton<IHttpRequestConfiguration<CalraraCurrentServiceCredentials>>(new CalraraCurrentServiceCredentials(serviceIdentity));
        services.AddScoped<IHttpRequestConfiguration<IncludeUserCredentials>, IncludeUserCredentials>();
        services.AddScoped<ICalraraScopedContext>(_ => new CalraraScopedContext() { CurrentUser = currentUser });
        services.AddSingleton<IEnterprisePropertyService>(new EnterprisePropertyService(definitions));

        foreach (var configure in configureActions)
        {
            configure(services);
        }

        return services.BuildServiceProvider(new ServiceProviderOptions() { ValidateScopes = true, ValidateOnBuild = true });
    }
}

public static class CachingServiceCollectionExtensions
{
    /// <summary>
    /// Registers the cache T as a singleton belonging to the extension <paramref name="extensionId"/>.
    /// </summary>
    public static IServiceCollection AddSynchronizedCacheForExtension<T>(this IServiceCollection services, Guid extensionId)
        where T : ExtensionTargetedCalraraSynchronizedMemoryCache, new()
    {
        return services.AddSingleton(_ => new T());
    }
}
