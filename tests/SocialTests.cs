/*
 * Tests comments, likes and reactions on pages through IPageSocialService, and the rules that
 * refuse bad uses. Pages are made with no user. Methods named WithUserContext act as the scope
 * user, and most of the others act as the host identity unless an identity is passed. A topic id
 * of the form "page-{id}" or "pagecollection-{id}" groups a page's comments and likes, and
 * PageSocialHelper.GetPageId parses it back into the id and kind.
 */
using Calrara.Fx.Models.Social;
using Calrara.WebContentManagement.Fx.Page;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Social;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class SocialTests
{
    private readonly WcmFixture _wcm;

    public SocialTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    /// <summary>
    /// Takes the page data so the same helper can make plain pages, collections and page types.
    /// </summary>
    private async Task<PageId> NewPageAsync(PageData data)
    {
        using var scope = _wcm.Scope(null);
        return (await scope.ServiceProvider.GetRequiredService<IPageService>().CreatePageAsync(data, "social-" + Guid.NewGuid(), new NavigationPosition())).PageId;
    }

    private IPageSocialService Social(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<IPageSocialService>();

    [Fact]
    public async Task CommentsLikesAndReactionsGoOnThePageTopic()
    {
        // The +2 hour offset does not stop the later modified-since queries from finding the new
        // items, so they compare instants.
        var since = DateTimeOffset.UtcNow.AddSeconds(-1).ToOffset(TimeSpan.FromHours(2));
        var pageId = await NewPageAsync(new PageData());
        var collectionId = await NewPageAsync(new PageCollectionData() { Title = "News" });
        using var scope = _wcm.Scope("alice");
        var social = Social(scope);

        var comment = await social.AddPageCommentWithUserContextAsync(new PageComment() { PageId = pageId, Content = "hi" });
        // An alice comment on a plain page gets topic "page-{id}" and keeps the page id.
        Assert.Equal(("alice", $"page-{pageId}", pageId), (comment.Author.Value, comment.TopicId, comment.PageId));
        comment.Content = "hi all";
        Assert.Equal("hi all", (await social.UpdatePageCommentWithUserContextAsync(comment)).Content);
        var onCollection = await social.AddPageCommentAsync(new PageComment() { PageId = collectionId, Content = "news" });
        // Without user context the author is the host identity, and a collection's topic uses the
        // "pagecollection-" prefix.
        Assert.Equal(("calrara-fx-host", $"pagecollection-{collectionId}"), (onCollection.Author.Value, onCollection.TopicId));

        await social.AddOrUpdatePageLikeWithUserContextAsync(pageId, null, true);
        await social.AddOrUpdatePageLikeAsync(pageId, comment.Id.ToString(), true, "bob");
        // No identity is given for this reaction, yet the expected list records it for alice.
        await social.AddOrUpdatePageReactionAsync(pageId, null, true, ReactionType.Love);
        var topic = await social.GetPageCommentLikeAsync(comment.TopicId);
        Assert.Equal("hi all", Assert.Single(topic.Comments).Content);
        // The topic lists a page like, bob's like on the comment, and the Love reaction, in the
        // order they were added.
        Assert.Equal(new[] { ("alice", null, ReactionType.Like), ("bob", comment.Id.ToString(), ReactionType.Like), ("alice", null, ReactionType.Love) },
            topic.Likes.Select(l => (l.Identity.Value, l.CommentId, l.ReactionType)));

        await social.AddOrUpdatePageLikeWithUserContextAsync(pageId, null, false);
        // After alice unlikes, the only entry on the page itself is the Love reaction.
        Assert.Equal(ReactionType.Love, (await social.GetPageCommentLikeAsync(comment.TopicId)).Likes.Single(l => l.CommentId == null).ReactionType);
        var comments = (await social.GetPageCommentsByModifiedAtAsync(since)).Where(c => c.Id == comment.Id || c.Id == onCollection.Id);
        Assert.Equal(new[] { pageId, collectionId }, comments.Select(c => c.PageId));
        var likes = (await social.GetPageLikesByModifiedAtAsync(since)).Where(l => l.PageId.Equals(pageId));
        // The unlike remains in the modified-since list as alice with IsLike false, after bob's
        // entry.
        Assert.Equal(new[] { ("bob", true), ("alice", false) }, likes.Select(l => (l.Identity, l.IsLike)));
        // A start time one minute ahead returns nothing.
        Assert.Empty(await social.GetPageLikesByModifiedAtAsync(DateTimeOffset.UtcNow.AddMinutes(1)));

        await social.DeletePageCommentWithUserContextAsync(comment.Id);
        topic = await social.GetPageCommentLikeAsync(comment.TopicId);
        Assert.Empty(topic.Comments);
        // Deleting the comment also removes bob's like on it. Only the page-level Love reaction
        // remains.
        Assert.Equal(ReactionType.Love, Assert.Single(topic.Likes).ReactionType);
    }

    [Fact]
    public async Task SocialRulesHold()
    {
        var pageId = await NewPageAsync(new PageData());
        // A page type is used to test the rule that social features only apply to pages and page
        // collections.
        var pageTypeId = await NewPageAsync(new PageTypeData());
        Comment bobs;
        using (var bob = _wcm.Scope("bob"))
        {
            bobs = await Social(bob).AddPageCommentWithUserContextAsync(new PageComment() { PageId = pageId, Content = "mine" });
        }
        using var scope = _wcm.Scope("alice");
        var social = Social(scope);

        var onPageType = await Assert.ThrowsAsync<Exception>(async () => await social.AddPageCommentAsync(new PageComment() { PageId = pageTypeId, Content = "x" }));
        Assert.Contains("only supported for page/page collection", onPageType.Message);
        await Assert.ThrowsAsync<Exception>(async () => await social.AddOrUpdatePageLikeAsync(pageTypeId, null, true));

        // The copy keeps bob's comment id, so the update targets his comment.
        var changed = new PageComment(bobs) { PageId = pageId, Content = "alice's now" };
        // Alice may not edit bob's comment as herself, but the call without user context below is
        // allowed.
        await Assert.ThrowsAsync<HttpRequestException>(async () => await social.UpdatePageCommentWithUserContextAsync(changed));
        Assert.Equal("alice's now", (await social.UpdatePageCommentAsync(changed)).Content);
        // A like on a comment id that does not exist is refused.
        await Assert.ThrowsAsync<HttpRequestException>(async () => await social.AddOrUpdatePageLikeAsync(pageId, Guid.NewGuid().ToString(), true));

        Assert.Equal(Tuple.Create((PageId)42, CommentType.PageCollection), PageSocialHelper.GetPageId("pagecollection-42"));
        // The cases cover a non-numeric id, an empty id after each prefix, and an unknown prefix.
        foreach (var invalid in new[] { "page-abc", "page-", "pagecollection-", "blog-42" })
        {
            Assert.Throws<ArgumentException>(() => PageSocialHelper.GetPageId(invalid));
        }
    }
}
