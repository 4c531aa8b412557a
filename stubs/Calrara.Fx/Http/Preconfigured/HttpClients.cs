// Stand-in for the Calrara Fx platform: the configured client that services call a Calrara service through.
using System.Text;
using Calrara.Fx.Http.CalraraServiceHttpClient;
using Calrara.Fx.Http.Common;
using Calrara.Fx.Http.Common.RequestConfiguration;
using Calrara.Fx.Http.Preconfigured.Extensions;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.Fx.Models.Shared;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calrara.Fx.Http.Preconfigured.HttpClients;

/// <summary>
/// Sends requests through the typed service client T. Each fluent call (AddQueryParameters,
/// RunAsCurrentUser, RemoveHttpRequestConfiguration) returns a new client value and leaves this one
/// unchanged, so what one call adds never reaches another. Every request carries
/// T.HttpRequestConfigurationAsync() less the removed configurations, then the added query
/// parameters.
/// </summary>
public interface IConfiguredHttpClient<T>
{
    IConfiguredHttpClient<T> AddQueryParameters(string key, string value);

    /// <summary>
    /// Adds the pair only when <paramref name="add"/> is true.
    /// </summary>
    IConfiguredHttpClient<T> AddQueryParameters(string key, string value, bool add);

    IConfiguredHttpClient<T> AddQueryParameters(HttpRequestConfigurationQueryParameters queryParameters);

    /// <summary>
    /// With true, requests carry the current user's identity instead of the service's.
    /// </summary>
    IConfiguredHttpClient<T> RunAsCurrentUser(bool runAsCurrentUser = true);

    /// <summary>
    /// Requests no longer carry what <paramref name="configuration"/> adds (the query parameters and
    /// headers it names).
    /// </summary>
    IConfiguredHttpClient<T> RemoveHttpRequestConfiguration<TConfiguration>(IHttpRequestConfiguration<TConfiguration> configuration);

    /// <summary>
    /// The typed service client as <typeparamref name="TInterface"/>, or null when it does not
    /// implement it.
    /// </summary>
    TInterface GetServiceImplemenationInterface<TInterface>() where TInterface : class;

    Task<HttpResponseMessage> GetAsync(string requestUri);

    Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content);

    /// <summary>
    /// Posts <paramref name="body"/> as JSON written with CalraraJson.SerializerSettings.
    /// </summary>
    Task<HttpResponseMessage> PostAsJsonAsync<TBody>(string requestUri, TBody body);

    Task<HttpResponseMessage> PutAsync(string requestUri, HttpContent content = null);

    Task<HttpResponseMessage> PutAsJsonAsync<TBody>(string requestUri, TBody body);

    Task<HttpResponseMessage> DeleteAsync(string requestUri);
}

internal sealed class ConfiguredHttpClient<T> : IConfiguredHttpClient<T>
    where T : CalraraServiceHttpClientBase
{
    private readonly T _client;
    private readonly IReadOnlyList<KeyValuePair<string, string>> _queryParameters;
    private readonly IReadOnlyList<Func<HttpRequestConfiguration>> _removed;
    private readonly bool _runAsCurrentUser;

    public ConfiguredHttpClient(T client)
        : this(client, Array.Empty<KeyValuePair<string, string>>(), Array.Empty<Func<HttpRequestConfiguration>>(), false)
    {
    }

    private ConfiguredHttpClient(T client, IReadOnlyList<KeyValuePair<string, string>> queryParameters, IReadOnlyList<Func<HttpRequestConfiguration>> removed, bool runAsCurrentUser)
    {
        _client = client ?? throw new ArgumentNullException(nameof(client));
        _queryParameters = queryParameters;
        _removed = removed;
        _runAsCurrentUser = runAsCurrentUser;
    }

    public IConfiguredHttpClient<T> AddQueryParameters(string key, string value)
    {
        return AddQueryParameters(new HttpRequestConfigurationQueryParameters { { key, value } });
    }

    public IConfiguredHttpClient<T> AddQueryParameters(string key, string value, bool add)
    {
        return add ? AddQueryParameters(key, value) : this;
    }

    public IConfiguredHttpClient<T> AddQueryParameters(HttpRequestConfigurationQueryParameters queryParameters)
    {
        if (queryParameters is null)
        {
            return this;
        }
        return new ConfiguredHttpClient<T>(_client, _queryParameters.Concat(queryParameters).ToArray(), _removed, _runAsCurrentUser);
    }

    public IConfiguredHttpClient<T> RunAsCurrentUser(bool runAsCurrentUser = true)
    {
        return new ConfiguredHttpClient<T>(_client, _queryParameters, _removed, runAsCurrentUser);
    }

    public IConfiguredHttpClient<T> RemoveHttpRequestConfiguration<TConfiguration>(IHttpRequestConfiguration<TConfiguration> configuration)
    {
        if (configuration is null)
        {
            return this;
        }
        var removed = _removed.Append(configuration.GetRequestConfig).ToArray();
        return new ConfiguredHttpClient<T>(_client, _queryParameters, removed, _runAsCurrentUser);
    }

    public TInterface GetServiceImplemenationInterface<TInterface>() where TInterface : class
    {
        return _client as TInterface;
    }

    public Task<HttpResponseMessage> GetAsync(string requestUri)
    {
        return SendAsync(HttpMethod.Get, requestUri, null);
    }

    public Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content)
    {
        return SendAsync(HttpMethod.Post, requestUri, content);
    }

    public Task<HttpResponseMessage> PostAsJsonAsync<TBody>(string requestUri, TBody body)
    {
        return SendAsync(HttpMethod.Post, requestUri, JsonContent(body));
    }

    public Task<HttpResponseMessage> PutAsync(string requestUri, HttpContent content = null)
    {
        return SendAsync(HttpMethod.Put, requestUri, content);
    }

    public Task<HttpResponseMessage> PutAsJsonAsync<TBody>(string requestUri, TBody body)
    {
        return SendAsync(HttpMethod.Put, requestUri, JsonContent(body));
    }

    public Task<HttpResponseMessage> DeleteAsync(string requestUri)
    {
        return SendAsync(HttpMethod.Delete, requestUri, null);
    }

    private static StringContent JsonContent<TBody>(TBody body)
    {
        var json = JsonConvert.SerializeObject(body, typeof(TBody), CalraraJson.SerializerSettings);
        return new StringContent(json, Encoding.UTF8, "application/json");
    }

    private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string requestUri, HttpContent content)
    {
        var httpClient = await _client.GetHttpClientAsync();
        var config = await _client.HttpRequestConfigurationAsync();
        foreach (var removed in _removed)
        {
            config.Remove(removed());
        }
        if (_runAsCurrentUser)
        {
            config.Remove(_client.ServiceCredentials.GetRequestConfig());
            config.Add(_client.UserCredentials.GetRequestConfig());
        }
        foreach (var parameter in _queryParameters)
        {
            config.QueryParameters.Add(parameter.Key, parameter.Value);
        }

        using var request = new HttpRequestMessage(method, WithQuery(requestUri, config.QueryParameters)) { Content = content };
        foreach (var header in config.Headers)
        {
            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
        return await httpClient.SendAsync(request);
    }

    private static string WithQuery(string requestUri, HttpRequestConfigurationQueryParameters queryParameters)
    {
        if (queryParameters.Count == 0)
        {
            return requestUri;
        }
        var query = string.Join("&", queryParameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        return requestUri + (requestUri.Contains('?') ? "&" : "?") + query;
    }
}

public static class ConfiguredHttpClientServiceCollectionExtensions
{
    /// <summary>
    /// Registers the typed service client T, scoped, built by <paramref name="factory"/>, and
    /// IConfiguredHttpClient&lt;T&gt;, scoped, sending through it.
    /// </summary>
    public static IServiceCollection AddAsConfiguredHttpClient<T>(this IServiceCollection services, Func<IServiceProvider, T> factory)
        where T : CalraraServiceHttpClientBase
    {
        ArgumentNullException.ThrowIfNull(factory);
        services.AddScoped(factory);
        services.AddScoped<IConfiguredHttpClient<T>>(sp => new ConfiguredHttpClient<T>(sp.GetRequiredService<T>()));
        return services;
    }
}

/// <summary>
/// Reading Calrara service replies.
/// </summary>
public static class HttpResponseExtensions
{
    /// <summary>
    /// Reads the body as JSON with CalraraJson.SerializerSettings. Throws HttpRequestException when
    /// the body is empty or not JSON.
    /// </summary>
    public static async ValueTask<T> ReadAsJsonAsync<T>(this HttpContent content)
    {
        var body = content is null ? string.Empty : await content.ReadAsStringAsync();
        if (string.IsNullOrWhiteSpace(body))
        {
            throw new HttpRequestException($"The reply has no body; expected JSON for {typeof(T).Name}.");
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(body, CalraraJson.SerializerSettings);
        }
        catch (JsonException ex)
        {
            throw new HttpRequestException($"The reply is not JSON for {typeof(T).Name}: {Excerpt(body)}", ex);
        }
    }

    /// <summary>
    /// Reads a reply envelope (an ApiResponse) as T. The envelope is returned whatever the HTTP
    /// status, so a refusal reaches the caller as Success false with its code and message; a reply
    /// that is not an envelope throws HttpRequestException naming <paramref name="callerName"/> and the
    /// status.
    /// </summary>
    public static async ValueTask<T> ValidateAsync<T>(this HttpResponseMessage response, string callerName)
    {
        ArgumentNullException.ThrowIfNull(response);
        var body = response.Content is null ? string.Empty : await response.Content.ReadAsStringAsync();
        if (!IsEnvelope(body))
        {
            throw new HttpRequestException(
                $"{callerName}: the reply is not an ApiResponse. Status: {(int)response.StatusCode} {response.ReasonPhrase}, body: {Excerpt(body)}",
                null,
                response.StatusCode);
        }
        return JsonConvert.DeserializeObject<T>(body, CalraraJson.SerializerSettings);
    }

    /// <summary>
    /// ValidateAsync for an envelope carrying data of type T.
    /// </summary>
    public static ValueTask<ApiResponse<T>> ValidateAndGetApiResponseAsync<T>(this HttpResponseMessage response, string callerName)
    {
        return response.ValidateAsync<ApiResponse<T>>(callerName);
    }

    private static bool IsEnvelope(string body)
    {
        if (string.IsNullOrWhiteSpace(body))
        {
            return false;
        }
        try
        {
            return JToken.Parse(body) is JObject envelope
                && envelope.Property(nameof(ApiResponse.Success), StringComparison.OrdinalIgnoreCase) is not null;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private static string Excerpt(string body)
    {
        const int max = 300;
        return body.Length <= max ? body : body[..max] + "...";
    }
}
