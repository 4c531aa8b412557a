/*
 * Creates a page as alice, adds one comment and two likes, then checks the topic's subscribers,
 * alice's subscriptions and the activity feed. The feed is read with page tokens of size 2 until
 * NextPageToken is null. The collected activities must be in registration order, with the page's
 * three actions by alice, bob and alice.
 */
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Social.Activities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class TopicActivityTests
{
    private readonly WcmFixture _wcm;

    public TopicActivityTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    [Fact]
    public async Task CommentsAndLikesMakeActivitiesAndSubscriptions()
    {
        using var scope = _wcm.Scope("alice");
        var pageId = (await scope.ServiceProvider.GetRequiredService<IPageService>().CreatePageAsync(new PageData(), "topic-" + Guid.NewGuid(), new NavigationPosition())).PageId;
        var social = scope.ServiceProvider.GetRequiredService<IPageSocialService>();
        await social.AddPageCommentWithUserContextAsync(new PageComment() { PageId = pageId, Content = "first" });
        // Bob's like is made through alice's scope by naming his identity.
        await social.AddOrUpdatePageLikeAsync(pageId, null, true, "bob");
        await social.AddOrUpdatePageLikeWithUserContextAsync(pageId, null, true);
        var topics = scope.ServiceProvider.GetRequiredService<ITopicActivityFxService>();

        var subscribers = await topics.GetSubscribersAsync(new[] { (int)pageId });
        // Subscribers are keyed by the int page id. Alice appears once although she acted twice.
        Assert.Equal(new[] { "alice", "bob" }, subscribers[(int)pageId]);
        Assert.Contains((await topics.GetSubscriptionsAsync()), s => s.TopicId == (int)pageId && s.Identity == "alice");
        // An unknown topic id is refused.
        await Assert.ThrowsAsync<HttpRequestException>(async () => await topics.GetSubscribersAsync(new[] { int.MaxValue }));

        var activities = new List<ActivityTopicSubscription>();
        IActivityPageToken token = new ActivityPageToken() { PageNumber = 0, PageSize = 2 };
        while (token != null)
        {
            var page = await topics.GetActivitiesByRegistrationDate(token);
            // Every page holds one or two items, so the loop ends on a null token and never on an
            // empty page.
            Assert.InRange(page.Value.Count, 1, 2);
            activities.AddRange(page.Value);
            token = page.NextPageToken;
        }
        // Across pages the activities are sorted by RegisteredAt.
        Assert.Equal(activities.OrderBy(a => a.RegisteredAt), activities);
        Assert.Equal(new[] { "alice", "bob", "alice" }, activities.Where(a => a.TopicId == (int)pageId).Select(a => a.Identity));
    }
}
