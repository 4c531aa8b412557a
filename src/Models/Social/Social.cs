/*
 * Social models: comment target kinds, plus, for activities, a page token of number and size,
 * topic subscriptions with identity and registration time, and a paged result that pairs one page
 * of subscriptions with a next-page token.
 */
using Calrara.Fx.Models.Paging;

namespace Calrara.WebContentManagement.Models.Social
{
    public enum CommentType
    {
        /// <summary>
        /// Unknown is 0, so a CommentType that was never set reads as Unknown.
        /// </summary>
        Unknown = 0,
        Page = 1,
        PageCollection = 2
    }
}

namespace Calrara.WebContentManagement.Models.Social.Activities
{
    /// <summary>
    /// Asks for one page of activities, oldest first.
    /// </summary>
    public interface IActivityPageToken
    {
        int PageNumber { get; set; }
        int PageSize { get; set; }
    }

    public class ActivityPageToken : IActivityPageToken
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }

    public class ActivityTopicSubscription
    {
        public int TopicId { get; set; }
        public string Identity { get; set; }
        public DateTimeOffset RegisteredAt { get; set; }
    }

    public class ActivityPagedResult : IPagedResult<IList<ActivityTopicSubscription>, IActivityPageToken>
    {
        public IList<ActivityTopicSubscription> Value { get; set; }
        public IActivityPageToken NextPageToken { get; set; }
    }
}

namespace Calrara.WebContentManagement.Models.Social.Topics
{
    public class TopicSubscription
    {
        public int TopicId { get; set; }
        public string Identity { get; set; }
    }
}
