/*
 * Fetches topic subscribers, the current user's topic subscriptions and pages of topic activity by
 * registration date from WCM service routes over HTTP. Each public method passes the call to the
 * nested client, which sends JSON and returns the deserialized ApiResponse envelope without
 * checking it. UnpackHttpResponse then awaits that envelope, throws HttpRequestException when
 * Success is false, and otherwise returns Data. The only state is the injected configured HTTP
 * client, which the nested client holds.
 */
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Models.Paging;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Services;
using static Calrara.WebContentManagement.Fx.Services.HttpContract.TopicActivity;
using Calrara.WebContentManagement.Models.Social.Activities;
using Calrara.WebContentManagement.Models.Social.Topics;

namespace Calrara.WebContentManagement.Fx.Topic
{
    internal class TopicActivityServiceOverHttp : ITopicActivityFxService
    {
        private TopicActivityServiceHttpClient TopicActivityApiHttpClient { get; }

        public TopicActivityServiceOverHttp(IConfiguredHttpClient<Http.Preconfigured.HttpClients.Calrara.WcmServiceApi> wcmHttpClient)
        {
            TopicActivityApiHttpClient = new TopicActivityServiceHttpClient(wcmHttpClient);
        }

        public async ValueTask<IDictionary<int, IList<string>>> GetSubscribersAsync(int[] topicIds)
        {
            // The ids travel in the POST body, and the result comes back keyed by int as the
            // service returns it.
            return await UnpackHttpResponse(TopicActivityApiHttpClient.GetSubscribersByTopicIds(topicIds), nameof(GetSubscribersAsync));
        }

        public async ValueTask<IList<TopicSubscription>> GetSubscriptionsAsync()
        {
            return await UnpackHttpResponse(TopicActivityApiHttpClient.GetSubscriptions(), nameof(GetSubscriptionsAsync));
        }

        /// <summary>
        /// callingMethodName only feeds the error text, which reads for example
        /// "TopicActivityServiceOverHttp_GetSubscriptionsAsync received error in http response.
        /// ResponseCode: …". The null-forgiving Data! passes a successful envelope's Data through
        /// as it is.
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var resultObj = await responseTask;
            if (resultObj.Success == false)
                throw new HttpRequestException($"{nameof(TopicActivityServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {resultObj.ResponseCode}, msg: {resultObj.ErrorMessage}");

            return resultObj.Data!;
        }

        public async ValueTask<IPagedResult<IList<ActivityTopicSubscription>, IActivityPageToken>> GetActivitiesByRegistrationDate(IActivityPageToken pagingToken)
        {
            // T is inferred from the nested call as ActivityPagedResult, which is returned through
            // the IPagedResult interface type. The page token is sent in full as the POST body.
            return await UnpackHttpResponse(TopicActivityApiHttpClient.GetTopicActivitiesByRegistrationDate(pagingToken), nameof(GetActivitiesByRegistrationDate));
        }

        private class TopicActivityServiceHttpClient : Interface
        {
            private IConfiguredHttpClient<Http.Preconfigured.HttpClients.Calrara.WcmServiceApi> WcmHttpClient { get; }

            public TopicActivityServiceHttpClient(IConfiguredHttpClient<Http.Preconfigured.HttpClients.Calrara.WcmServiceApi> wcmHttpClient)
            {
                WcmHttpClient = wcmHttpClient;
            }

            /// <summary>
            /// The HTTP status code is not inspected here. The body is read as an ApiResponse
            /// regardless, so failures surface only through the envelope's Success flag.
            /// </summary>
            public async ValueTask<ApiResponse<IDictionary<int, IList<string>>>> GetSubscribersByTopicIds(int[] topicIds)
            {
                var response = await WcmHttpClient.PostAsJsonAsync(
                    $"api/topicactivities/subscribers",
                    topicIds);

                return await response.Content.ReadAsJsonAsync<ApiResponse<IDictionary<int, IList<string>>>>();
            }

            public async ValueTask<ApiResponse<ActivityPagedResult>> GetTopicActivitiesByRegistrationDate(IActivityPageToken pageToken)
            {
                var response = await WcmHttpClient.PostAsJsonAsync(
                    $"api/topicactivities/topicactivities/byregistrationdate",
                    pageToken);

                return await response.Content.ReadAsJsonAsync<ApiResponse<ActivityPagedResult>>();
            }

            public async ValueTask<ApiResponse<IList<TopicSubscription>>> GetSubscriptions()
            {
                // Only this route goes through RunAsCurrentUser before sending. The other two
                // routes post with the client as injected.
                var response = await WcmHttpClient.RunAsCurrentUser().GetAsync(
                    $"api/topicactivities/subscriptions");

                return await response.Content.ReadAsJsonAsync<ApiResponse<IList<TopicSubscription>>>();
            }
        }
    }
}
