/*
 * Turns the scoped WCM context into per-request settings. These are a variationid query parameter
 * when a variation is set, otherwise an empty configuration.
 */
using Calrara.Fx.Http.Common.RequestConfiguration;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.WebContentManagement.Fx.Contexts;

namespace Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpRequestConfigurations
{
    public class WcmContextInfo : IHttpRequestConfiguration<WcmContextInfo>
    {
        IWcmContext WcmContext { get; }

        public WcmContextInfo(IWcmContext wcmContext)
        {
            WcmContext = wcmContext;
        }
        public HttpRequestConfiguration GetRequestConfig()
        {
            var requestConfig = new HttpRequestConfiguration();
            // A null VariationId adds nothing, and PageId is not included in the request at all.
            if (WcmContext.VariationId != null)
            {
                requestConfig.QueryParameters.Add("variationid", WcmContext.VariationId.ToString());
            }
            return requestConfig;
        }
    }
}
