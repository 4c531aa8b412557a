/*
 * Implements channel-management queries by posting JSON to the WCM web service and unwrapping the
 * ApiResponse envelope it returns. Each public method calls a private nested client, which sends
 * its POST through the configured WcmServiceApi client. The method then passes the pending
 * response and its own name to UnpackHttpResponse. That helper throws HttpRequestException,
 * carrying the response code and error message, when the envelope reports failure; otherwise it
 * returns the envelope's data.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using static Calrara.WebContentManagement.Fx.Services.HttpContract.ChannelManagement;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using WcmModels = Calrara.WebContentManagement.Models;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Contexts;


namespace Calrara.WebContentManagement.Fx.Services
{
    internal class ChannelManagementServiceOverHttp : IChannelManagementService
    {
        public ChannelManagementServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext)
        {
            ChannelManagementApiHttpClient = new ChannelManagementServiceHttpClient(wcmHttpClient, wcmRequestContext);
        }

        /// <summary>
        /// Posts the list of page ids and returns, for each page id, the publishing channel pages
        /// that the service reports.
        /// </summary>
        public async ValueTask<Dictionary<WcmModels.Pages.PageId, IList<WcmModels.ChannelManagement.PublishingChannelPage>>> GetChannelsForPublishedPagesAsync(List<WcmModels.Pages.PageId> pageIds)
        {
            return await UnpackHttpResponse<Dictionary<WcmModels.Pages.PageId, IList<WcmModels.ChannelManagement.PublishingChannelPage>>>(ChannelManagementApiHttpClient.GetChannelsForPublishedPages(pageIds),
                nameof(GetChannelsForPublishedPagesAsync));
        }

        public async ValueTask<IEnumerable<WcmModels.ChannelManagement.PublisingChannelQueryResult>> QueryPublisingChannelsAsync(WcmModels.ChannelManagement.ChannelRollupQuery channelRollupQuery)
        {
            return await UnpackHttpResponse<IEnumerable<WcmModels.ChannelManagement.PublisingChannelQueryResult>>(ChannelManagementApiHttpClient.QueryPublisingChannelsAsync(channelRollupQuery),
                nameof(QueryPublisingChannelsAsync));
        }

        /// <summary>
        /// Awaits the call, then checks Success. For example, a failure in
        /// GetChannelsForPublishedPagesAsync throws a message starting
        /// "ChannelManagementServiceOverHttp_GetChannelsForPublishedPagesAsync received error",
        /// followed by the code and message.
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException(
                    $"{nameof(ChannelManagementServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
            return response.Data;
        }

        /// <summary>
        /// Variant for envelopes that carry no data. It only throws on failure and returns nothing.
        /// </summary>
        private async ValueTask UnpackHttpResponse(ValueTask<ApiResponse> responseTask, string callingMethodName)
        {
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException(
                    $"{nameof(ChannelManagementServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
        }

        private ChannelManagementServiceHttpClient ChannelManagementApiHttpClient { get; }

        /// <summary>
        /// Wraps the raw HTTP calls behind the contract's Interface. It returns envelopes without
        /// checking Success, leaving that check to UnpackHttpResponse.
        /// </summary>
        private class ChannelManagementServiceHttpClient : Interface
        {
            public ChannelManagementServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext)
            {
                WcmHttpClient = wcmHttpClient;
            }

            /// <summary>
            /// Serializes pageIds as the JSON body, then reads the whole response body as an
            /// ApiResponse envelope. The HTTP status is not inspected before the body is read.
            /// </summary>
            public async ValueTask<ApiResponse<Dictionary<WcmModels.Pages.PageId, IList<WcmModels.ChannelManagement.PublishingChannelPage>>>> GetChannelsForPublishedPages(List<WcmModels.Pages.PageId> pageIds)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/channel/publishedchannelsbypages", pageIds)).Content
                    .ReadAsJsonAsync<ApiResponse<Dictionary<WcmModels.Pages.PageId, IList<WcmModels.ChannelManagement.PublishingChannelPage>>>>();
            }

            /// <summary>
            /// Uses the same pattern for a channel rollup query, posted to api/channel/query.
            /// </summary>
            public async ValueTask<ApiResponse<IEnumerable<WcmModels.ChannelManagement.PublisingChannelQueryResult>>> QueryPublisingChannelsAsync(WcmModels.ChannelManagement.ChannelRollupQuery channelRollupQuery)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/channel/query", channelRollupQuery)).Content
                    .ReadAsJsonAsync<ApiResponse<IEnumerable<WcmModels.ChannelManagement.PublisingChannelQueryResult>>>();
            }

            /// <summary>
            /// The configured client through which every POST in this class is sent.
            /// </summary>
            private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }
        }
    }
}
