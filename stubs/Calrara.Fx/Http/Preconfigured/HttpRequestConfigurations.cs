// Stand-in for the Calrara Fx platform: request configurations that the platform and its extensions register.
using Calrara.Fx.Contexts.Scoped;
using Calrara.Fx.Http.Common.RequestConfiguration;
using Microsoft.Extensions.DependencyInjection;

namespace Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;

/// <summary>
/// A request configuration resolved as IHttpRequestConfiguration&lt;T&gt;, T naming which one.
/// GetRequestConfig is called for each request, so it reflects the scope at that moment.
/// </summary>
public interface IHttpRequestConfiguration<T>
{
    HttpRequestConfiguration GetRequestConfig();
}

/// <summary>
/// A configuration from the request context that every Calrara service client adds to each request.
/// </summary>
public interface IHttpCalraraContextRequestConfiguration
{
    HttpRequestConfiguration GetRequestConfig();
}

/// <summary>
/// As IHttpCalraraContextRequestConfiguration, for context that is read asynchronously.
/// </summary>
public interface IAsyncHttpCalraraContextRequestConfiguration
{
    ValueTask<HttpRequestConfiguration> GetRequestConfigAsync();
}

/// <summary>
/// Request configuration that carries the current user of the scope in the
/// CalraraHttpHeaders.UserIdentity header; without a current user it adds nothing.
/// </summary>
public class IncludeUserCredentials : IHttpRequestConfiguration<IncludeUserCredentials>
{
    private readonly ICalraraScopedContext _scopedContext;

    public IncludeUserCredentials(ICalraraScopedContext scopedContext)
    {
        _scopedContext = scopedContext;
    }

    public HttpRequestConfiguration GetRequestConfig()
    {
        var config = new HttpRequestConfiguration();
        var user = _scopedContext.CurrentUser;
        if (user is not null && !string.IsNullOrWhiteSpace(user.Value))
        {
            config.Headers[CalraraHttpHeaders.UserIdentity] = user;
        }
        return config;
    }
}

public static class HttpRequestConfigurationServiceCollectionExtensions
{
    /// <summary>
    /// Registers T, scoped, as IHttpRequestConfiguration&lt;T&gt;.
    /// </summary>
    public static IServiceCollection AddHttpClientConfiguration<T>(this IServiceCollection services)
        where T : class, IHttpRequestConfiguration<T>
    {
        return services.AddScoped<IHttpRequestConfiguration<T>, T>();
    }
}
