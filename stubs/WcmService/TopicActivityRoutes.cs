// Stand-in for the WCM web service: the topic activity routes (api/topicactivities...).
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Social.Activities;
using Calrara.WebContentManagement.Models.Social.Topics;

namespace Calrara.WcmService;

/// <summary>
/// Activities are the comments and reactions on page topics (Store.Activities); an identity
/// subscribes to a topic by having an activity on it.
/// </summary>
public static class TopicActivityRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/topicactivities/subscribers", async (HttpRequest request) =>
        {
            var topicIds = await request.BodyAsync<int[]>() ?? Array.Empty<int>();
            return Wire.Answer(store, () =>
            {
                foreach (var id in topicIds)
                {
                    store.GetPage((PageId)id);
                }
                var activities = store.Activities();
                return topicIds.Distinct().ToDictionary(id => id,
                    id => (IList<string>)activities.Where(a => a.TopicId == id).Select(a => a.Identity).Distinct().ToList());
            });
        });

        app.MapPost("api/topicactivities/topicactivities/byregistrationdate", async (HttpRequest request) =>
        {
            var token = await request.BodyAsync<IActivityPageToken>();
            return Wire.Answer(store, () =>
            {
                if (token == null || token.PageNumber < 0 || token.PageSize < 1)
                {
                    throw new RefusedException(400, "A page token needs a page number from 0 and a page size from 1.");
                }
                var pages = store.Activities().Chunk(token.PageSize).ToList();
                return new ActivityPagedResult()
                {
                    Value = (pages.ElementAtOrDefault(token.PageNumber) ?? Array.Empty<ActivityTopicSubscription>()).ToList(),
                    NextPageToken = token.PageNumber + 1 < pages.Count ? new ActivityPageToken() { PageNumber = token.PageNumber + 1, PageSize = token.PageSize } : null
                };
            });
        });

        app.MapGet("api/topicactivities/subscriptions", (HttpRequest request) => Wire.Answer(store, () =>
        {
            var user = request.RequireUser();
            return store.Activities().Where(a => a.Identity == user).Select(a => a.TopicId).Distinct()
                .Select(id => new TopicSubscription() { TopicId = id, Identity = user }).ToList();
        }));
    }
}
