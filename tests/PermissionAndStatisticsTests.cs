/*
 * Checks which page roles each user gets and that page views are recorded for the current user,
 * against the service started by the shared wcm fixture. Each test first creates a fresh page in a
 * scope with no current user through NewPageAsync. It then opens a scope as alice to call the
 * permission or statistics service, and ends with a scope that has no user, whose call must be
 * refused. Unknown page ids and user-less scopes both show up as HttpRequestException.
 */
using Calrara.WebContentManagement.Fx.Page;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.PageStatistics;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Roles = Calrara.WebContentManagement.Fx.Constants.Security.Roles;

namespace Calrara.WebContentManagement.Fx.Tests;

/// <summary>
/// The "wcm" collection gives all these test classes one WcmFixture instance, so they share one
/// running service, and xUnit runs tests in the same collection one after another rather than in
/// parallel.
/// </summary>
[Collection("wcm")]
public class PermissionAndStatisticsTests
{
    private readonly WcmFixture _wcm;

    public PermissionAndStatisticsTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    /// <summary>
    /// The page is created with no current user, so no test user is its creator. The random "p-"
    /// suffix keeps its URL segment unique on the shared service, and appId goes into the
    /// navigation position so the per-app permission lookup can find the page.
    /// </summary>
    private async Task<PageId> NewPageAsync(Guid appId)
    {
        using var scope = _wcm.Scope(null);
        return (await scope.ServiceProvider.GetRequiredService<IPageService>().CreatePageAsync(new PageData(), "p-" + Guid.NewGuid(), new NavigationPosition() { PublishingAppId = appId })).PageId;
    }

    [Fact]
    public async Task EveryUserReadsAndThePageCreatorAuthorsAndEdits()
    {
        var appId = Guid.NewGuid();
        var pageId = await NewPageAsync(appId);
        using (var alice = _wcm.Scope("alice"))
        {
            var permissions = alice.ServiceProvider.GetRequiredService<IPagePermissionService>();
            var roles = await permissions.GetAuthorizedUserRolesAsync(pageId);
            // Only roles mapped to true count. Alice did not create the page, so the test expects
            // Reader alone.
            Assert.Equal(new[] { Roles.Reader }, roles.Where(r => r.Value).Select(r => r.Key));
            // int.MaxValue is used as an id no page has, and the service refuses it.
            await Assert.ThrowsAsync<HttpRequestException>(async () => await permissions.GetAuthorizedUserRolesAsync((PageId)int.MaxValue));

            // The user asked about is the host identity. The second, random app id has no pages,
            // and the result leaves it out.
            var resources = await permissions.GetUserAuthorizedResourcesAsync("calrara-fx-host", new List<Guid>() { appId, Guid.NewGuid() });
            Assert.Equal(new[] { appId }, resources.RolesByAppInstanceId.Keys);
            // The host identity gets all three roles on appId, in this order, which the test name
            // ties to it being the page's creator.
            Assert.Equal(new[] { Roles.Reader, Roles.Author, Roles.Editor }, resources.RolesByAppInstanceId[appId]);
        }
        using var nobody = _wcm.Scope(null);
        // A scope with no current user is refused even for a page that exists.
        await Assert.ThrowsAsync<HttpRequestException>(async () => await nobody.ServiceProvider.GetRequiredService<IPagePermissionService>().GetAuthorizedUserRolesAsync(pageId));
    }

    [Fact]
    public async Task PageViewsAreRegisteredForTheCurrentUser()
    {
        // Guid.Empty is passed because view statistics here do not depend on a publishing app.
        var pageId = await NewPageAsync(Guid.Empty);
        using (var alice = _wcm.Scope("alice"))
        {
            var statistics = alice.ServiceProvider.GetRequiredService<IPageStatisticsService>();
            var pages = alice.ServiceProvider.GetRequiredService<IPageService>();
            await statistics.CreatePageStatisticsAsync(new PageViewedRegister() { PageId = pageId });
            // Registering a view with the default argument must leave the page out of alice's
            // visited pages.
            Assert.DoesNotContain(await pages.GetVisitedPagesWithUserContext(), v => v.PageId.Equals(pageId));
            // Only the call with true as the second argument makes the page appear among alice's
            // visited pages.
            await statistics.CreatePageStatisticsAsync(new PageViewedRegister() { PageId = pageId }, true);
            Assert.Contains(await pages.GetVisitedPagesWithUserContext(), v => v.PageId.Equals(pageId));
            await Assert.ThrowsAsync<HttpRequestException>(async () => await statistics.CreatePageStatisticsAsync(new PageViewedRegister() { PageId = (PageId)int.MaxValue }));
        }
        using var nobody = _wcm.Scope(null);
        // As in the permission test, a scope with no current user is refused.
        await Assert.ThrowsAsync<HttpRequestException>(async () => await nobody.ServiceProvider.GetRequiredService<IPageStatisticsService>().CreatePageStatisticsAsync(new PageViewedRegister() { PageId = pageId }));
    }
}
