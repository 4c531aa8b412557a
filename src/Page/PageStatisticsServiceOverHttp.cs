/*
 * Records page views by posting a PageViewedRegister to the WCM API as the current user, with a
 * visitedPage flag in the query string. The public method forwards to a private request builder
 * and passes its ApiResponse through UnpackHttpResponse, which throws HttpRequestException when
 * Success is false.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using Calrara.WebContentManagement.Models.PageStatistics;
using PageStatisticsInterface = Calrara.WebContentManagement.Fx.Services.HttpContract.PageStatistics.PageStatisticsInterface;
using Calrara.Fx.Http.Preconfigured.Extensions;

namespace Calrara.WebContentManagement.Fx.Page;

internal class PageStatisticsServiceOverHttp : IPageStatisticsService
{
    private PageStatisticsServiceHttpClient ApiHttpClient { get; }

    public PageStatisticsServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
    {
        ApiHttpClient = new PageStatisticsServiceHttpClient(wcmHttpClient);
    }

    /// <summary>
    /// IPageStatisticService
    /// </summary>
    /// <param name="pageViewedRegister"></param>
    /// <param name="visitedPage"></param>
    public async ValueTask CreatePageStatisticsAsync(PageViewedRegister pageViewedRegister, bool visitedPage = false)
    {
        // The flag is always passed explicitly, so the request builder's own default is never used
        // from here; callers that omit it send visitedPage=False.
        await UnpackHttpResponse(ApiHttpClient.CreatePageStatisticsAsync(pageViewedRegister, visitedPage),
            nameof(CreatePageStatisticsAsync));
    }

    /// <summary>
    /// Unpacks http response and handles unsuccessful response with HttpRequestException
    /// </summary>
    /// <exception cref="HttpRequestException"></exception>
    private async ValueTask UnpackHttpResponse(ValueTask<ApiResponse> responseTask, string callingMethodName)
    {
        // Exceptions from sending or reading the request propagate as they are; only an
        // unsuccessful ApiResponse becomes HttpRequestException, with the response code and
        // message in its text.
        var response = await responseTask;
        if (!response.Success)
        {
            // http call failed
            throw new HttpRequestException(
                $"{nameof(PageStatisticsServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
        }
    }

    private class PageStatisticsServiceHttpClient : PageStatisticsInterface
    {
        private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

        public PageStatisticsServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
        {
            WcmHttpClient = wcmHttpClient;
        }

        public async ValueTask<ApiResponse> CreatePageStatisticsAsync(PageViewedRegister pageViewedRegister, bool visitedPage = true)
        {
            // visitedPage goes as "True" or "False" in the query while the register is the JSON
            // body; the HTTP status is not checked, only the body's Success flag afterwards.
            var response = await WcmHttpClient.RunAsCurrentUser()
                .AddQueryParameters("visitedPage", visitedPage.ToString())
                .PostAsJsonAsync(
                    "api/pagestatistics/pageviewedregister", pageViewedRegister);
            return
                await response.Content.ReadAsJsonAsync<ApiResponse>();
        }
    }
}
