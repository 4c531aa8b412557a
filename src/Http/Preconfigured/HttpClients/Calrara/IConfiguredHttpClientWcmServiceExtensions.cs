/*
 * Adds a fluent switch to a configured WCM HTTP client that can drop the WCM context request
 * configuration. With include true, the client is returned unchanged. With include false, the
 * context configuration exposed by the client's service implementation is removed.
 */
using System;
using System.Net.Http;
using Calrara.Fx.Http.Common;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpRequestConfigurations;

namespace Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara
{
    public static class IConfiguredHttpClientWcmServiceExtensions
    {
        public static IConfiguredHttpClient<WcmServiceApi> IncludeWcmContext(this IConfiguredHttpClient<WcmServiceApi> configuredHttpClient, bool include = true)
        {
            var serviceCfg = configuredHttpClient.GetServiceImplemenationInterface<IWcmServiceConfigurationOptions>();
            // Throws NotImplementedException when the implementation does not expose
            // IWcmServiceConfigurationOptions, because WcmContextCfg is what identifies the
            // configuration to remove.
            if (serviceCfg.IsNull())
            {
                throw new NotImplementedException("WcmServiceApi does not implement the expected interface " + nameof(IWcmServiceConfigurationOptions));
            }
            
            var result = configuredHttpClient;
            if (!include)
            {
                // The as cast gives null if the removal returns a client of a different type.
                result = configuredHttpClient.RemoveHttpRequestConfiguration(serviceCfg.WcmContextCfg) as IConfiguredHttpClient<WcmServiceApi>;
            }
            
            return result;
        }
    }


}
