using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.Social.Activities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public sealed partial class HttpContract
    {
        /// <summary>
        /// This groups the topic activity contract with its routes.
        /// </summary>
        public class TopicActivity
        {
            /// <summary>
            /// The contract for topic subscribers and activity feeds.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Returns subscribers by topic ids
                /// </summary>
                /// <param name="topicIds"></param>
                /// <returns>identity of subscribers</returns>
                ValueTask<ApiResponse<IDictionary<int, IList<string>>>> GetSubscribersByTopicIds(int[] topicIds);

                /// <summary>
                /// Returns a list of topic activities, paged and sorted by registration date.
                /// </summary>
                /// <param name="pageToken">Possible page token for use in paging. If wanting first page, pass in a page token with page number 0</param>
                /// <returns>paged result of TopicActivities, sorted by date</returns>
                ValueTask<ApiResponse<ActivityPagedResult>> GetTopicActivitiesByRegistrationDate(IActivityPageToken pageToken);
            }

            /// <summary>
            /// The routes for the topic activity contract.
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute = "api/topicactivities";
                public const string GetSubscribersByTopicIds = BaseRoute + "/subscribers";
                public const string GetSubscriptions = BaseRoute + "/subscriptions";
                /// <summary>
                /// The segment "topicactivities" appears twice in this path because the base
                /// already contains it. Together they give
                /// "api/topicactivities/topicactivities/byregistrationdate".
                /// </summary>
                public const string GetTopicActivitiesByRegistrationDate = BaseRoute + "/topicactivities/byregistrationdate";
            }
        }
    }
}
