/*
 * Builds batch page queries that run against the WCM service API over HTTP. Building a query first
 * loads enterprise property definitions so that the returned context can resolve filters against
 * them. The context also receives a factory for empty BatchQueryPages and a callback that posts
 * the collected list of queries in one request. The reply goes through a nested client that
 * validates it into an API envelope, then through an unpack step that throws on an unsuccessful
 * envelope and otherwise returns its data.
 */
using Calrara.Fx.Caching;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Models.EnterpriseProperties;
using Calrara.Fx.Models.Exceptions;
using Calrara.Fx.Models.Shared;
using Calrara.Fx.Queries;
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using WcmServiceApi = Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara.WcmServiceApi;

namespace Calrara.WebContentManagement.Fx.Page
{
    /// <summary> 
    /// Over http implementation of IPageQueryService
    /// </summary>
    internal class PageQueryServiceOverHttp : IPageQueryService
    {
        private PageQueryServiceHttpClient PageQueryApiHttpClient { get; }
        private Calrara.Fx.EnterpriseProperties.IEnterprisePropertyService EnterprisePropertyService { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageQueryServiceOverHttp"/> class.
        /// </summary>
        public PageQueryServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext, Calrara.Fx.EnterpriseProperties.IEnterprisePropertyService enterprisePropertyService)
        {
            // The nested client is created here instead of being injected, and it wraps the
            // injected WCM client.
            PageQueryApiHttpClient = new PageQueryServiceHttpClient(wcmHttpClient, wcmRequestContext);
            EnterprisePropertyService = enterprisePropertyService;
        }

        /// <summary>
        /// BatchPageQueries pages
        /// </summary>
        public async ValueTask<ICalraraBatchQueryContext<BatchQueryPages, BatchQueryPagesResult>> BuildBatchPageQueryAsync()
        {
            // The definitions are fetched on every build call, so each query context resolves
            // filters against the set that is current when it is built.
            var (enterprisePropertyDefinitions, dependsOn) = await EnterprisePropertyService.GetAllAsync(false, "");
            // QueryPagesWithBatchQueryAsync is passed as the executor, and the lambda gives the
            // context a new BatchQueryPages each time it is invoked.
            return new QueryContext<BatchQueryPages, BatchQueryPagesResult>(QueryPagesWithBatchQueryAsync, () => new BatchQueryPages(), new QueryFilterResolver(enterprisePropertyDefinitions));
        }

        /// <summary>
        /// Sends all collected queries in a single POST and returns only the result payload, not
        /// the envelope.
        /// </summary>
        private async ValueTask<BatchQueryPagesResult> QueryPagesWithBatchQueryAsync(List<BatchQueryPages> pageQueries)
        {
            return await UnpackHttpResponse(PageQueryApiHttpClient.QueryPagesWithBatchQuery(pageQueries), nameof(QueryPagesWithBatchQueryAsync));
        }

        /// <summary>
        /// Applies the same envelope check as the permission service: when Success is false, it
        /// throws an HttpRequestException that names the calling method and carries the response
        /// code and error message.
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException($"{nameof(PageServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
            return response.Data;
        }


        /// <summary>
        /// Implements the page query HTTP contract by posting directly to the service, with no
        /// caching or retries.
        /// </summary>
        private class PageQueryServiceHttpClient : Services.HttpContract.PageQuery.Interface
        {
            private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

            public PageQueryServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext)
            {
                WcmHttpClient = wcmHttpClient;
            }

            public async ValueTask<ApiResponse<BatchQueryPagesResult>> QueryPagesWithBatchQuery(List<BatchQueryPages> pageQueries)
            {
                // There are two awaits here: the first completes the POST, and the second
                // validates the reply and reads it as an ApiResponse tagged with this method's
                // name.
                return await (await WcmHttpClient.PostAsJsonAsync("api/pages/batchquery", pageQueries)).ValidateAndGetApiResponseAsync<BatchQueryPagesResult>(nameof(QueryPagesWithBatchQuery));
            }
        }
    }

}
