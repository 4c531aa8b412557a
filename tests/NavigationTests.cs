/*
 * Checks navigation reads, writes and moves on a small tree that TreeAsync builds in a new
 * publishing app for each test: a page collection root C, page P under it, page Q under P, and a
 * link placed after P. Each test takes its own scope from the shared "wcm" fixture. Writes go
 * through INavigationService and IPageService, and the results are read back as node ids, parents,
 * ordinals and page data. The Ids helper flattens node lists into id arrays so that order can be
 * asserted.
 */
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class NavigationTests
{
    private readonly WcmFixture _wcm;

    public NavigationTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    /// <summary>
    /// In a new app: a page collection root C (a url segment of its own), page P under it, page Q
    /// under P and a link after P.
    /// </summary>
    private static async Task<(Guid App, INavigationNode C, INavigationNode P, INavigationNode Q, NavigationNode<LinkNavigationData> Link)> TreeAsync(IServiceProvider services)
    {
        var pages = services.GetRequiredService<IPageService>();
        var app = Guid.NewGuid();
        // C gets a url segment unique to this call (32 hex digits), so lookups by path such as
        // "<C>/p" and the segment clash set up in the move test only ever concern this tree. P and
        // Q can reuse plain "p" and "q" because they sit under this fresh C.
        var c = (await pages.CreatePageAsync(new PageCollectionData() { Title = "C" }, $"c{Guid.NewGuid():N}", new NavigationPosition() { PublishingAppId = app })).NavigationNode;
        var p = (await pages.CreatePageAsync(new PageData(), "p", new NavigationPosition() { Parent = c.Id })).NavigationNode;
        var q = (await pages.CreatePageAsync(new PageData(), "q", new NavigationPosition() { Parent = p.Id })).NavigationNode;
        // Placed After P, the link lands under P's parent C, one place after P.
        var link = await services.GetRequiredService<INavigationService>().CreateAsync(new LinkNavigationData() { Title = "Guide", Url = "https://guide.example" }, new NavigationPosition() { After = p.Id });
        return (app, c, p, q, link);
    }

    private static int[] Ids(IEnumerable<INavigationNode> nodes) => nodes.Select(n => n.Id).ToArray();

    [Fact]
    public async Task CreateUpdateAndDeleteLinkBuildTheTree()
    {
        using var scope = _wcm.Scope();
        var nav = scope.ServiceProvider.GetRequiredService<INavigationService>();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var t = await TreeAsync(scope.ServiceProvider);
        // P holds ordinal 0 under C, so the link placed after it has ordinal 1.
        Assert.Equal((NavigationNodeType.Link, t.C.Id, 1), (t.Link.NodeType, t.Link.ParentId, t.Link.Ordinal));

        // A plain node for Q's page placed Before P ends up under C at ordinal 0 and takes its url
        // segment "q" from the page. P and the link shift down by one, so the link goes from 1 to
        // 2.
        var plain = await nav.CreateAsync(new PlainPageNavigationData() { PageId = ((IPageNavigationNode)t.Q).PageId }, new NavigationPosition() { Before = t.P.Id });
        Assert.Equal((t.C.Id, 0, "q"), (plain.ParentId, plain.Ordinal, plain.UrlSegment));
        Assert.Equal(2, (await nav.GetNodesById(t.Link.Id))[t.Link.Id].Ordinal);
        // A page collection node for C's page can be placed at the root of a different new app,
        // and its node type follows the data type passed.
        var collection = await nav.CreateAsync(new PageCollectionNavigationData() { PageId = ((IPageNavigationNode)t.C).PageId }, new NavigationPosition() { PublishingAppId = Guid.NewGuid() });
        Assert.Equal(NavigationNodeType.PageCollection, collection.NodeType);
        // The page type page is created in the tree's app, and its node is then placed in another
        // new app. The node reports the PageType kind and that page id.
        var pageType = await pages.CreatePageAsync(new PageTypeData(), $"pagetype-{Guid.NewGuid()}", new NavigationPosition() { PublishingAppId = t.App });
        var typeNode = await nav.CreateAsync(new PageTypeNavigationData() { PageId = pageType.PageId }, new NavigationPosition() { PublishingAppId = Guid.NewGuid() });
        Assert.Equal((NavigationNodeType.PageType, pageType.PageId), (typeNode.NodeType, typeNode.PageId));
        // A node for an unknown page id fails as an HttpRequestException. AsTask wraps the
        // ValueTask so that Assert.ThrowsAsync can await it.
        await Assert.ThrowsAsync<HttpRequestException>(() => nav.CreateAsync(new PlainPageNavigationData() { PageId = (PageId)int.MaxValue }, new NavigationPosition()).AsTask());

        // Changing the node's data in memory does nothing by itself: UpdateNodeDataAsync sends it,
        // and the read after it shows the new title.
        t.Link.NodeData.Title = "Manual";
        await nav.UpdateNodeDataAsync(t.Link);
        Assert.Equal("Manual", (await nav.GetNodesById(t.Link.Id))[t.Link.Id].Data.Title);

        // The link-only delete refuses P because it is a page node. Only the link is then removed,
        // and reading it back gives an empty dictionary rather than an error.
        await Assert.ThrowsAsync<HttpRequestException>(() => nav.DeleteLinkNavigationNodeAsync(t.P.Id).AsTask());
        await nav.DeleteLinkNavigationNodeAsync(t.Link.Id);
        Assert.Empty(await nav.GetNodesById(t.Link.Id));
    }

    [Fact]
    public async Task ReadsGiveParentsChildrenTreesAndPageNodes()
    {
        using var scope = _wcm.Scope();
        var nav = scope.ServiceProvider.GetRequiredService<INavigationService>();
        var t = await TreeAsync(scope.ServiceProvider);

        // Parents come nearest first: Q's parent P, then the root C.
        Assert.Equal(new[] { t.P.Id, t.C.Id }, Ids(await nav.GetParentNodesAsync(t.Q)));
        // Without a type filter or depth, only C's direct children come back, in ordinal order: P,
        // then the link.
        Assert.Equal(new[] { t.P.Id, t.Link.Id }, Ids(await nav.GetChildrenAsync(t.C)));
        // Filtering to Page nodes with depth 2 drops the link and reaches one level further,
        // giving P and then its child Q.
        Assert.Equal(new[] { t.P.Id, t.Q.Id }, Ids(await nav.GetChildrenAsync(t.C, (int)NavigationNodeType.Page, 2)));
        // A publishing app's children are only its root nodes, here C alone, not the nodes beneath
        // it.
        Assert.Equal(new[] { t.C.Id }, Ids(await nav.GetChildrenAsyncFromPublishingApp(t.App)));
        // Ids with no node, such as int.MaxValue, are left out of the result instead of failing
        // the call.
        Assert.Equal(new[] { t.C.Id }, (await nav.GetNodesById(t.C.Id, int.MaxValue)).Keys);

        // The path is the chain of url segments from the app root. For "<C>/p" the node is P, the
        // parents are [C], the siblings are [link] and the children are [Q], which the
        // concatenation checks in that order.
        var byPath = await nav.GetNavigationTreeAsync($"{t.C.UrlSegment}/p");
        Assert.Equal(t.P.Id, byPath.Node.Id);
        Assert.Equal(new[] { t.C.Id, t.Link.Id, t.Q.Id }, Ids(byPath.Parents.Concat(byPath.Siblings).Concat(byPath.Children)));
        // "q" is not a child of C, so the path "<C>/q" finds no node and the call fails.
        await Assert.ThrowsAsync<HttpRequestException>(() => nav.GetNavigationTreeAsync($"{t.C.UrlSegment}/q").AsTask());
        // The same valid path looked up in an unrelated app id fails, so a path is resolved within
        // the given app.
        await Assert.ThrowsAsync<HttpRequestException>(() => nav.GetNavigationTreeAsync($"{t.C.UrlSegment}/p", -1, Guid.NewGuid()).AsTask());
        // With the Page type filter, C (a page collection) drops out of the parents and the link
        // drops out of the siblings, so only P's child Q is left.
        var byId = await nav.GetNavigationTreeAsync(t.P.Id, (int)NavigationNodeType.Page);
        Assert.Equal(new[] { t.Q.Id }, Ids(byId.Parents.Concat(byId.Siblings).Concat(byId.Children)));

        var pageId = ((IPageNavigationNode)t.P).PageId;
        // The unknown page id is left out, so the result holds one entry, for P's page, with its
        // single node P.
        var pageNodes = await nav.GetPageNavigationNodesAsync(-1, pageId, (PageId)int.MaxValue);
        Assert.Equal(t.P.Id, Assert.Single(Assert.Single(pageNodes).Value).Id);
    }

    [Fact]
    public async Task MovesCheckTheirRulesFirstThenCarryTheSubtree()
    {
        using var scope = _wcm.Scope();
        var nav = scope.ServiceProvider.GetRequiredService<INavigationService>();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var t = await TreeAsync(scope.ServiceProvider);
        var qPage = ((IPageNavigationNode)t.Q).PageId;

        // Moving C under its own descendant Q returns MoveUnderItself as an error code instead of
        // throwing. The next check shows that nothing moved.
        Assert.Equal(MoveNavigationNodeErrorCode.MoveUnderItself, (await nav.MoveAsync(t.C, new NavigationPosition() { Parent = t.Q.Id })).ErrorCode);
        Assert.Equal(t.P.Id, (await nav.GetNodesById(t.Q.Id))[t.Q.Id].ParentId);

        // Q moved before P lands under C at ordinal 0. Its page's parent page follows the node and
        // becomes C's page, and C's children read Q, P, link.
        var moved = await nav.MoveAsync(t.Q, new NavigationPosition() { Before = t.P.Id });
        Assert.Equal((MoveNavigationNodeErrorCode.None, t.C.Id, 0), (moved.ErrorCode, moved.Node.ParentId, moved.Node.Ordinal));
        Assert.Equal(((IPageNavigationNode)t.C).PageId, (await pages.GetPageAsync(qPage)).ParentPageId);
        Assert.Equal(new[] { t.Q.Id, t.P.Id, t.Link.Id }, Ids(await nav.GetChildrenAsync(t.C)));

        var taken = Guid.NewGuid();
        // A page in another app takes C's url segment, so C cannot move there without a clash.
        await pages.CreatePageAsync(new PageData(), t.C.UrlSegment, new NavigationPosition() { PublishingAppId = taken });
        // Validation reports the clash as IsValid false with the one conflicting segment, and the
        // move itself then fails with an HttpRequestException rather than returning an
        // unsuccessful result.
        var validation = await nav.ValidateMovingPageCollectionAsync(t.C.Id, taken);
        Assert.Equal((false, t.C.UrlSegment), (validation.IsValid, Assert.Single(validation.ConflictingUrlSegments)));
        await Assert.ThrowsAsync<HttpRequestException>(() => nav.MovePageCollectionAsync(t.C.Id, taken).AsTask());

        var free = Guid.NewGuid();
        // In a fresh app, validation passes and the move succeeds. The old app is left with no
        // root nodes.
        Assert.True((await nav.ValidateMovingPageCollectionAsync(t.C.Id, free)).IsValid);
        Assert.True((await nav.MovePageCollectionAsync(t.C.Id, free)).Success);
        Assert.Empty(await nav.GetChildrenAsyncFromPublishingApp(t.App));
        // The whole subtree goes along with C. At depth 2 the new app lists C and then its
        // children in order: Q, P, link. Q's page now reports the new PublishingAppId.
        Assert.Equal(new[] { t.C.Id, t.Q.Id, t.P.Id, t.Link.Id }, Ids(await nav.GetChildrenAsyncFromPublishingApp(free, -1, 2)));
        Assert.Equal(free, (await pages.GetPageAsync(qPage)).PublishingAppId);
    }
}
