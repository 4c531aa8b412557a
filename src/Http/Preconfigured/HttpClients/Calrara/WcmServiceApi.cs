/*
 * HTTP client for the content-management web service, built on the shared service client.
 * Credentials, context configurations and the scoped context all go to the base class. This class
 * keeps only the WCM context configuration. It exposes that configuration through
 * IWcmServiceConfigurationOptions, so the extension method can remove it, and appends its settings
 * to the request configuration the base builds.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Calrara.Fx.Contexts.Scoped;
using Calrara.Fx.Http;
using Calrara.Fx.Http.Common.RequestConfiguration;
using Calrara.Fx.Http.Internal;
using Calrara.Fx.Http.CalraraServiceHttpClient;
using Calrara.Fx.Http.Preconfigured.Extensions;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpRequestConfigurations;

namespace Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara
{
    public class WcmServiceApi : CalraraServiceHttpClientBase, IWcmServiceConfigurationOptions
    {
        /// <summary>
        /// Tells the base client which service to call, using the web app's Guid constant.
        /// </summary>
        protected override Guid CalraraServiceId => Constants.WCMServices.WebApp.Id;

        public IHttpRequestConfiguration<WcmContextInfo> WcmContextCfg { get; }

        public WcmServiceApi(HttpClientFactoryForCalraraServiceFunc httpClientFunc, 
            IList<IAsyncHttpCalraraContextRequestConfiguration> asyncContextConfigurations, 
            IList<IHttpCalraraContextRequestConfiguration> contextConfigurations,
            IHttpRequestConfiguration<CalraraCurrentServiceCredentials> serviceCredentials, 
            IHttpRequestConfiguration<IncludeUserCredentials> userCredentials, 
            IHttpRequestConfiguration<WcmContextInfo> wcmContextCfg, 
            ICalraraScopedContext calraraScopedContext) 
            : base(httpClientFunc, asyncContextConfigurations, contextConfigurations, serviceCredentials, userCredentials, calraraScopedContext)
        {

            WcmContextCfg = wcmContextCfg;
        }

       
        /// <summary>
        /// Only defers to the base class; no extra client settings are applied.
        /// </summary>
        protected override async Task DefaultHttpClientConfigurationAsync(HttpClient clientToConfigure)
        {
            await base.DefaultHttpClientConfigurationAsync(clientToConfigure);
            
        }

        /// <summary>
        /// Awaits the base configuration first, then adds the WCM context settings. For example,
        /// when a variation is set, this adds a variationid query parameter.
        /// </summary>
        public override async ValueTask<HttpRequestConfiguration> HttpRequestConfigurationAsync()
        {
            return (await base.HttpRequestConfigurationAsync()).Add(WcmContextCfg.GetRequestConfig());
        }
    }
}
