/*
 * Checks IPageService against the shared "wcm" fixture: creating, copying and reading pages and
 * their variations, the version cycle of check-out, check-in, publish, revert and unpublish,
 * archiving and restoring subtrees, visited pages per user, and access identities inherited from
 * ancestor pages. Most tests take their own scope and a new publishing app through NewApp, so
 * their url segments cannot clash with pages from other tests. Failures made by the service come
 * back as HttpRequestException, whose message is matched where the test depends on it. One test
 * needs no service and checks the wrapping rules of the archive and restore exceptions.
 */
using Calrara.Fx.HostConfiguration.Extensions;
using Calrara.Fx.Models.Language;
using Calrara.Fx.Models.Layouts;
using Calrara.WebContentManagement.Fx.Exceptions;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.PageArchive;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Variations;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class PageTests
{
    private readonly WcmFixture _wcm;

    public PageTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    /// <summary>
    /// A position under the given node, which also puts the new page under that node's page.
    /// </summary>
    private static NavigationPosition Under(INavigationNode parent) => new NavigationPosition() { Parent = parent.Id };

    /// <summary>
    /// A position at the root of a brand new publishing app, giving each test a clean namespace of
    /// url segments.
    /// </summary>
    private static NavigationPosition NewApp() => new NavigationPosition() { PublishingAppId = Guid.NewGuid() };

    [Fact]
    public async Task CreateGivesPagesWithNodesVariationPagesAndCopies()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var collection = await pages.CreatePageAsync(new PageCollectionData() { Title = "News" }, "news", NewApp());
        Assert.IsType<PageCollectionNavigationNode<PageCollectionNavigationData>>(collection.NavigationNode);
        var article = await pages.CreatePageAsync(new PageData() { PropertyBag = { ["body"] = "hello" } }, "a", Under(collection.NavigationNode));
        var page = await pages.GetPageAsync(article.PageId);
        // The page's parent page and publishing app come from the navigation position, not from
        // the PageData: the parent page is the collection's page, and the app is that of the
        // collection's node.
        Assert.Equal((PageType.Page, collection.PageId, collection.NavigationNode.PublishingAppId, "a"), (page.PageType, page.ParentPageId, page.PublishingAppId, page.UrlSegment));
        // "A" is refused under the same parent where "a" already exists, so url segments clash
        // regardless of case, and the message quotes the segment asked for.
        var taken = await Assert.ThrowsAsync<HttpRequestException>(() => pages.CreatePageAsync(new PageData(), "A", Under(collection.NavigationNode)).AsTask());
        Assert.Contains("'A' is already used", taken.Message);

        var variation = await pages.CreatePageAsync(new PageData(), article.PageId, (VariationId)7);
        var variationPage = await pages.GetPageAsync(variation.PageId);
        // A variation page points back to the page it was made from through OriginalPageId,
        // carries variation 7, and starts with exactly one version, the one the create call
        // returned.
        Assert.Equal((article.PageId, (VariationId)7, variation.VersionId), (variationPage.OriginalPageId, variationPage.VariationId, (await pages.GetVersionInformationAsync(variation.PageId)).Single().VersionId));
        // Making a variation-7 page from a page that is itself in variation 7 is refused.
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.CreatePageAsync(new PageData(), variation.PageId, (VariationId)7).AsTask());

        var copy = await pages.CopyPageAsync(article.PageId);
        // A copy with no target parent goes beside the original: same parent, the next ordinal (1)
        // after the article's 0, and the segment "a" made unique as "a-2". The property bag is
        // copied along with it.
        Assert.Equal(("a-2", collection.NavigationNode.Id, 1), (copy.NavigationNode.UrlSegment, copy.NavigationNode.ParentId, copy.NavigationNode.Ordinal));
        Assert.Equal("hello", (string)(await pages.GetPageAsync(copy.PageId)).PageData.PropertyBag["body"]);
        // Copied under the first copy, the page can keep the segment "a" because nothing under
        // that new parent uses it yet, and its parent page becomes the copy.
        var copyUnder = await pages.CopyPageAsync(article.PageId, copy.PageId);
        Assert.Equal(("a", copy.PageId), (copyUnder.NavigationNode.UrlSegment, (await pages.GetPageAsync(copyUnder.PageId)).ParentPageId));
    }

    [Fact]
    public async Task ReadsGivePagesByKindTitlesAndVariations()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var position = NewApp();
        var type = await pages.CreatePageAsync(new PageTypeData() { Title = new MultilingualString { { LanguageTag.English, "Article" } } }, $"pagetype-{Guid.NewGuid()}", position);
        var plain = await pages.CreatePageAsync(new PageData(), "plain", position);

        var unknown = await Assert.ThrowsAsync<HttpRequestException>(() => pages.GetPageAsync((PageId)int.MaxValue).AsTask());
        // The failure message starts with the name of the client method and "received error",
        // which tells which call failed.
        Assert.StartsWith("PageServiceOverHttp_GetPageAsync received error", unknown.Message);
        // Ids with no page are dropped from the dictionary, while ClearPagesCacheAsync with an
        // unknown id fails.
        Assert.Equal(new[] { type.PageId }, (await pages.GetPagesAsync(type.PageId, (PageId)int.MaxValue)).Keys);
        await pages.ClearPagesCacheAsync(type.PageId);
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.ClearPagesCacheAsync((PageId)int.MaxValue).AsTask());

        Assert.Equal("Article", Assert.Single(await pages.GetPageTypesTitleInAppAsync(new[] { position.PublishingAppId })).Title[LanguageTag.English]);
        Assert.Equal(type.PageId, Assert.Single(await pages.GetPageTypeTitlesAsync(new[] { (int)type.PageId })).PageTypeId);
        // Titles are asked for a plain page, which is not a page type, and the call fails rather
        // than skipping it.
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.GetPageTypeTitlesAsync(new[] { (int)plain.PageId }).AsTask());

        await pages.PublishAsync(await pages.GetVersionAsync(plain.VersionId));
        var published = await pages.GetAllPagesAsync((int)PageTypesToGet.Published);
        var unpublished = await pages.GetAllPagesAsync((int)PageTypesToGet.Unpublished);
        // After the plain page is published, it shows in the published list. The unpublished page
        // type shows only in the unpublished list.
        Assert.Equal((true, false, true), (published.Any(p => p.Id.Equals(plain.PageId)), published.Any(p => p.Id.Equals(type.PageId)), unpublished.Any(p => p.Id.Equals(type.PageId))));

        var variations = scope.ServiceProvider.GetRequiredService<IVariationsService>();
        var names = new MultilingualString { { LanguageTag.English, "Variation" } };
        // The first variation becomes the app's default only after Update sets its AppInstanceId
        // and IsDefault. The campaign variation belongs to no app.
        var defaultVariation = await variations.Add(names, $"d-{Guid.NewGuid()}", null, null);
        defaultVariation.AppInstanceId = position.PublishingAppId;
        defaultVariation.IsDefault = true;
        await variations.Update(defaultVariation);
        var campaign = await variations.Add(names, $"c-{Guid.NewGuid()}", null, null);
        var variation = await pages.CreatePageAsync(new PageData(), plain.PageId, campaign.Id);
        var found = await pages.GetVariations(await pages.GetPageAsync(plain.PageId));
        // GetVariations lists the page itself paired with the app's default variation first, then
        // the campaign page with the campaign variation.
        Assert.Equal(new[] { (plain.PageId, defaultVariation.UrlSegment), (variation.PageId, campaign.UrlSegment) }, found.Select(v => (v.Page.Id, v.Variation.UrlSegment)));
    }

    [Fact]
    public async Task VersionsFollowCheckOutCheckInAndPublish()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var layout = new Layout() { Data = { ["theme"] = "dark", ["width"] = 1 } };
        // The layout starts as theme "dark" and width 1, so the merge below can show which side
        // wins.
        var created = await pages.CreatePageAsync(new PageData() { PropertyBag = { ["v"] = 1 }, Layout = layout }, "v", NewApp());
        var first = await pages.GetVersionAsync(created.VersionId);

        var checkedOut = await pages.CheckOutAsync(created.PageId);
        // A second check-out of the same page is refused with "already checked out", and
        // publishing needs CheckedIn, so the checked-out version cannot be published directly.
        var twice = await Assert.ThrowsAsync<HttpRequestException>(() => pages.CheckOutAsync(created.PageId).AsTask());
        Assert.Contains("already checked out", twice.Message);
        var notCheckedIn = await Assert.ThrowsAsync<HttpRequestException>(() => pages.PublishAsync(checkedOut).AsTask());
        Assert.Contains("is CheckedOut, not CheckedIn", notCheckedIn.Message);

        checkedOut.PageData.PropertyBag["v"] = 2;
        checkedOut.PageData.Layout.Data.Remove("theme");
        checkedOut.PageData.Layout.Data["width"] = 2;
        // After SaveSateAsync the page read shows v = 2, so GetPageAsync gives the checked-out
        // data while a check-out is open.
        await pages.SaveSateAsync(checkedOut);
        Assert.Equal(2, (int)(await pages.GetPageAsync(created.PageId)).PageData.PropertyBag["v"]);
        Assert.Equal(checkedOut.Id, (await pages.GetCheckedOutVersionAsync(created.PageId)).Id);
        // Taking over the check-out returns the same version id and does not start a new version.
        Assert.Equal(checkedOut.Id, (await pages.TakeOverCheckoutAsync(checkedOut)).Id);
        // The merge fills keys missing from the first version from the second and keeps the first
        // version's value where both have one: theme "dark" comes from the original, width 2 from
        // the checked-out version.
        var merged = await pages.MergeVersionLayoutsAsync(checkedOut, first);
        Assert.Equal(("dark", 2), ((string)merged.Layout.Data["theme"], (int)merged.Layout.Data["width"]));

        var checkedIn = await pages.CheckInAsync(checkedOut);
        Assert.Equal(VersionStatus.CheckedIn, checkedIn.Status);
        // With no check-out open, the call returns null instead of throwing, while asking for a
        // published version that does not exist throws.
        Assert.Null(await pages.GetCheckedOutVersionAsync(created.PageId));
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.GetPublishedVersionAsync(created.PageId).AsTask());
        var published = await pages.PublishAsync(checkedIn);
        Assert.True((await pages.GetPageAsync(created.PageId)).IsPublished);
        Assert.Equal(published.Id, (await pages.GetPublishedVersionAsync(created.PageId)).Id);

        // Reverting to the first version gives a version that is Published with v = 1, and the
        // version published before it becomes Retired.
        var reverted = await pages.RevertAsync(first);
        Assert.Equal((VersionStatus.Published, 1), (reverted.Status, (int)reverted.PageData.PropertyBag["v"]));
        Assert.Equal(VersionStatus.Retired, (await pages.GetVersionAsync(published.Id)).Status);
        // The version history is listed newest first: the reverted version, the checked-in one,
        // then the first.
        Assert.Equal(new[] { reverted.Id, checkedIn.Id, first.Id }, (await pages.GetVersionInformationAsync(created.PageId)).Select(v => v.VersionId));
        // UnPublishAllAsync retires the published version and leaves the page unpublished. Reading
        // the page at the checked-in version still gives v = 2.
        Assert.Equal(VersionStatus.Retired, (await pages.UnPublishAllAsync((IPublishedVersionPageData)reverted)).Status);
        Assert.False((await pages.GetPageAsync(created.PageId)).IsPublished);
        Assert.Equal(2, (int)(await pages.GetPageAsync(checkedIn)).PageData.PropertyBag["v"]);

        var again = await pages.CheckOutAsync(created.PageId);
        // Undoing a fresh check-out hands back the version it started from (the reverted one), and
        // the checked-out version is then gone, so reading it fails.
        Assert.Equal(reverted.Id, (await pages.UndoCheckOutAsync(again)).Id);
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.GetVersionAsync(again.Id).AsTask());
    }

    [Fact]
    public async Task ArchiveTakesTheSubtreeOutAndRestorePutsItBack()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var nav = scope.ServiceProvider.GetRequiredService<INavigationService>();
        var parent = await pages.CreatePageAsync(new PageData(), "parent", NewApp());
        var page = await pages.CreatePageAsync(new PageData(), "old", Under(parent.NavigationNode));
        var child = await pages.CreatePageAsync(new PageData(), "child", Under(page.NavigationNode));
        await pages.PublishAsync(await pages.GetVersionAsync(page.VersionId));

        var validation = (await pages.ValidateArchivePageAsync(page.PageId)).ValidationResults;
        // Validation lists the page itself as Information and its child as a Warning, in that
        // order, so archiving the page also takes the child along.
        Assert.Equal(new[] { (ValidationSeverity.Information, page.PageId), (ValidationSeverity.Warning, child.PageId) }, validation.Select(r => (r.Severity, r.PageId)));
        var archived = (await pages.ArchivePageAsync(page.PageId, "outdated")).PageArchiveInformationReference;
        Assert.Equal("outdated", archived.Comment);
        // Both nodes leave navigation, and the archived page is counted among the Hidden pages.
        Assert.Empty(await nav.GetNodesById(page.NavigationNode.Id, child.NavigationNode.Id));
        Assert.Contains(await pages.GetAllPagesAsync((int)PageTypesToGet.Hidden), p => p.Id.Equals(page.PageId));

        await pages.CreatePageAsync(new PageData(), "taken", Under(parent.NavigationNode));
        // Restoring into a segment already used under the parent fails. With "new", the page gets
        // its old node id back under the old parent, and the child is again under it.
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.RestorePageAsync(archived, null, "taken").AsTask());
        var restored = await pages.RestorePageAsync(archived, null, "new");
        var nodes = await nav.GetNodesById(page.NavigationNode.Id, child.NavigationNode.Id);
        Assert.Equal((page.NavigationNode.Id, parent.NavigationNode.Id, "new", page.NavigationNode.Id), (restored.NavigationNodeId, nodes[page.NavigationNode.Id].ParentId, (await pages.GetPageAsync(page.PageId)).UrlSegment, nodes[child.NavigationNode.Id].ParentId));

        // A page cannot be moved under its own descendant, while moving the child up to its
        // grandparent works.
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.SwitchParentPageAsync(parent.PageId, child.PageId).AsTask());
        await pages.SwitchParentPageAsync(child.PageId, parent.PageId);
        Assert.Equal(parent.PageId, (await pages.GetPageAsync(child.PageId)).ParentPageId);

        var type = await pages.CreatePageAsync(new PageTypeData(), $"pagetype-{Guid.NewGuid()}", NewApp());
        await pages.CreatePageAsync(new PageCollectionData() { AvailablePageTypes = { (int)type.PageId } }, "offers", NewApp());
        // A page type listed in a collection's AvailablePageTypes gives a single Error in
        // validation, and archiving it fails outright.
        Assert.Equal(ValidationSeverity.Error, Assert.Single((await pages.ValidateArchivePageAsync(type.PageId)).ValidationResults).Severity);
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.ArchivePageAsync(type.PageId).AsTask());
    }

    [Fact]
    public void ArchiveAndRestoreExceptionsKeepTheirOwnMessageAndWrapOthers()
    {
        var other = new InvalidOperationException();
        // Ensure wraps any other exception in an ArchiveFailed exception whose message is the
        // resource key and whose inner exception is the original. An archive exception is passed
        // through as the same object.
        var archiveFailed = ArchivePageException.Ensure(other);
        Assert.Equal(("WCM.Editor.Editor.PageArchive.SystemMessages.ArchiveErrorMessages.ArchiveFailed", other), (archiveFailed.Message, archiveFailed.InnerException));
        var inUse = ArchivePageException.PageTypeInUse();
        Assert.Same(inUse, ArchivePageException.Ensure(inUse));
        Assert.EndsWith("ArchiveErrorMessages.PageTypeInUse", inUse.Message);
        // RestorePageException.Ensure follows the same rule: it wraps foreign exceptions as
        // RestoreFailed and returns its own kind unchanged.
        var restoreFailed = RestorePageException.Ensure(other);
        Assert.Equal(("WCM.Editor.Editor.PageArchive.SystemMessages.RestoreErrorMessages.RestoreFailed", other), (restoreFailed.Message, restoreFailed.InnerException));
        Assert.Same(restoreFailed, RestorePageException.Ensure(restoreFailed));
    }

    [Fact]
    public async Task VisitedPagesArePerUserAndAccessComesFromAncestors()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var a = await pages.CreatePageAsync(new PageData(), "a", NewApp());
        var otherHost = _wcm.NewHost();
        otherHost.ServiceIdentity = "editor-service";
        // A second host with its own service identity creates page b under a, so the two pages
        // have different creators for the access check at the end.
        using var otherScope = otherHost.AddCalraraWcmFx().BuildServiceProvider().CreateScope();
        var b = await otherScope.ServiceProvider.GetRequiredService<IPageService>().CreatePageAsync(new PageData(), "b", Under(a.NavigationNode));

        var bob = $"bob-{Guid.NewGuid():N}";
        await pages.AddVisitedPages(bob, a.PageId);
        // Visits are returned newest first: after a then b, the list reads b, a. Passing a page id
        // narrows the list to that page.
        Assert.Equal(new[] { b.PageId, a.PageId }, (await pages.AddVisitedPages(bob, b.PageId)).Select(v => v.PageId));
        Assert.Equal(new[] { a.PageId }, (await pages.GetVisitedPages(bob, a.PageId)).Select(v => v.PageId));
        await pages.AddVisitedPages("calrara-fx-host", b.PageId);
        // With no user passed, only the visits of the scope's own caller, recorded just above
        // under the host's identity string, count. The first user's visit to b is not included.
        Assert.Equal(b.PageId, Assert.Single(await pages.GetVisitedPages(b.PageId)).PageId);

        var carol = $"carol-{Guid.NewGuid():N}";
        using var carolScope = _wcm.Scope(carol);
        var carolPages = carolScope.ServiceProvider.GetRequiredService<IPageService>();
        await carolPages.AddVisitedPages(a.PageId);
        // A scope made for a second user records visits under that user, which the main scope
        // finds by asking for that user's identity.
        Assert.Equal((a.PageId, carol), (Assert.Single(await carolPages.GetVisitedPagesWithUserContext()).PageId, Assert.Single(await pages.GetVisitedPages(carol)).UserIdentity));
        using var anonymous = _wcm.Scope(null);
        // A scope made with a null user cannot add visits for itself, and the call fails.
        await Assert.ThrowsAsync<HttpRequestException>(() => anonymous.ServiceProvider.GetRequiredService<IPageService>().AddVisitedPages(a.PageId).AsTask());

        var access = await pages.GetPageAccessIdentitiesByPageIdsAsync(new List<int>() { (int)a.PageId, (int)b.PageId });
        // a carries only the identity of its creator, this host. b lists its own creator, the
        // other host's service identity, first and then a's identity, inherited from its ancestor.
        Assert.Equal(new[] { "calrara-fx-host" }, access[(int)a.PageId]);
        Assert.Equal(new[] { "editor-service", "calrara-fx-host" }, access[(int)b.PageId]);
        // An unknown page id makes the whole call fail instead of being left out.
        await Assert.ThrowsAsync<HttpRequestException>(() => pages.GetPageAccessIdentitiesByPageIdsAsync(new List<int>() { int.MaxValue }).AsTask());
    }
}
