using Calrara.Fx.Models.Paging;
using Calrara.WebContentManagement.Models.Social.Activities;
using Calrara.WebContentManagement.Models.Social.Topics;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// Service for performing operations related to Topic Activities
    /// </summary>
    public interface ITopicActivityFxService
    {
        /// <summary>
        /// Get a Dictionary of PageId and list of subscriber Entra Id
        /// </summary>
        /// <param name="topicIds">Array of UserContentId</param>
        ValueTask<IDictionary<int, IList<string>>> GetSubscribersAsync(int[] topicIds);

        /// <summary>
        /// Gets all Activities for all pages after date.
        /// </summary>
        /// <param name="pagingToken">Activity Page Token</param>
        /// <returns>PagedActivities</returns>
        ValueTask<IPagedResult<IList<ActivityTopicSubscription>, IActivityPageToken>> GetActivitiesByRegistrationDate(IActivityPageToken pagingToken);

        /// <summary>
        /// Get TopicSubscription for all tenant.
        /// </summary>
        /// <returns>List of TopicSubscription</returns>
        ValueTask<IList<TopicSubscription>> GetSubscriptionsAsync();
    }
}
