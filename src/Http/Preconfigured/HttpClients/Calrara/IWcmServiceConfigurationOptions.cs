/*
 * Internal contract exposing the preconfigured HTTP request configuration that carries
 * WcmContextInfo.
 */
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpRequestConfigurations;

namespace Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara
{
    internal interface IWcmServiceConfigurationOptions
    {
        IHttpRequestConfiguration<WcmContextInfo> WcmContextCfg { get; }

    }
}
