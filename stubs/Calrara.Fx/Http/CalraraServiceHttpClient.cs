// Stand-in for the Calrara Fx platform: the base of a typed client for one Calrara service.
using System.Net.Http.Headers;
using Calrara.Fx.Contexts.Scoped;
using Calrara.Fx.Http.Common.RequestConfiguration;
using Calrara.Fx.Http.Internal;
using Calrara.Fx.Http.Preconfigured.Extensions;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;

namespace Calrara.Fx.Http.CalraraServiceHttpClient;

/// <summary>
/// A typed client for the Calrara service CalraraServiceId, used through
/// IConfiguredHttpClient&lt;T&gt;. Each request carries HttpRequestConfigurationAsync(): the context
/// configurations and the service's identity; RunAsCurrentUser swaps the service's identity for
/// the user's.
/// </summary>
public abstract class CalraraServiceHttpClientBase : IDisposable
{
    private readonly HttpClientFactoryForCalraraServiceFunc _httpClientFunc;
    private readonly Lazy<Task<HttpClient>> _httpClient;

    protected CalraraServiceHttpClientBase(HttpClientFactoryForCalraraServiceFunc httpClientFunc,
        IList<IAsyncHttpCalraraContextRequestConfiguration> asyncContextConfigurations,
        IList<IHttpCalraraContextRequestConfiguration> contextConfigurations,
        IHttpRequestConfiguration<CalraraCurrentServiceCredentials> serviceCredentials,
        IHttpRequestConfiguration<IncludeUserCredentials> userCredentials,
        ICalraraScopedContext calraraScopedContext)
    {
        _httpClientFunc = httpClientFunc ?? throw new ArgumentNullException(nameof(httpClientFunc));
        AsyncContextConfigurations = asyncContextConfigurations ?? new List<IAsyncHttpCalraraContextRequestConfiguration>();
        ContextConfigurations = contextConfigurations ?? new List<IHttpCalraraContextRequestConfiguration>();
        ServiceCredentials = serviceCredentials ?? throw new ArgumentNullException(nameof(serviceCredentials));
        UserCredentials = userCredentials ?? throw new ArgumentNullException(nameof(userCredentials));
        _httpClient = new Lazy<Task<HttpClient>>(CreateHttpClientAsync);
    }

    /// <summary>
    /// The Calrara service this client calls; its address comes from the host configuration.
    /// </summary>
    protected abstract Guid CalraraServiceId { get; }

    protected IList<IAsyncHttpCalraraContextRequestConfiguration> AsyncContextConfigurations { get; }

    protected IList<IHttpCalraraContextRequestConfiguration> ContextConfigurations { get; }

    protected internal IHttpRequestConfiguration<CalraraCurrentServiceCredentials> ServiceCredentials { get; }

    protected internal IHttpRequestConfiguration<IncludeUserCredentials> UserCredentials { get; }

    /// <summary>
    /// Sets up the HttpClient once, when this client first sends; the base asks for JSON replies.
    /// </summary>
    protected virtual Task DefaultHttpClientConfigurationAsync(HttpClient clientToConfigure)
    {
        clientToConfigure.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        return Task.CompletedTask;
    }

    /// <summary>
    /// A new configuration for one request: the asynchronous context configurations, then the
    /// others, then the service's identity. Called for every request.
    /// </summary>
    public virtual async ValueTask<HttpRequestConfiguration> HttpRequestConfigurationAsync()
    {
        var config = new HttpRequestConfiguration();
        foreach (var asyncConfiguration in AsyncContextConfigurations)
        {
            config.Add(await asyncConfiguration.GetRequestConfigAsync());
        }
        foreach (var configuration in ContextConfigurations)
        {
            config.Add(configuration.GetRequestConfig());
        }
        return config.Add(ServiceCredentials.GetRequestConfig());
    }

    internal Task<HttpClient> GetHttpClientAsync()
    {
        return _httpClient.Value;
    }

    private async Task<HttpClient> CreateHttpClientAsync()
    {
        var client = _httpClientFunc(CalraraServiceId);
        await DefaultHttpClientConfigurationAsync(client);
        return client;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing && _httpClient.IsValueCreated && _httpClient.Value.IsCompletedSuccessfully)
        {
            _httpClient.Value.Result.Dispose();
        }
    }
}
