// Stand-in for the Calrara Fx platform: how a request says who makes it.
using Calrara.Fx.Http.Common.RequestConfiguration;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.Fx.Models.Identities;

namespace Calrara.Fx.Http;

/// <summary>
/// Names of the request headers that carry identities. A request made with RunAsCurrentUser()
/// carries UserIdentity (absent when there is no current user); every other request carries
/// ServiceIdentity.
/// </summary>
public static class CalraraHttpHeaders
{
    public const string ServiceIdentity = "X-Calrara-Service-Identity";

    public const string UserIdentity = "X-Calrara-User-Identity";
}

/// <summary>
/// Request configuration that carries the identity of the calling service.
/// </summary>
public class CalraraCurrentServiceCredentials : IHttpRequestConfiguration<CalraraCurrentServiceCredentials>
{
    public CalraraCurrentServiceCredentials(Identity serviceIdentity)
    {
        ServiceIdentity = serviceIdentity ?? throw new ArgumentNullException(nameof(serviceIdentity));
    }

    public Identity ServiceIdentity { get; }

    public HttpRequestConfiguration GetRequestConfig()
    {
        var config = new HttpRequestConfiguration();
        config.Headers[CalraraHttpHeaders.ServiceIdentity] = ServiceIdentity;
        return config;
    }
}
