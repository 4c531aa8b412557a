/*
 * Checks, against the shared "wcm" fixture, how channels are read from pages and how the current
 * page of a navigation node is chosen. Each test takes a DI scope from the fixture, creates pages
 * through IPageService and reads them back through the service under test. Only published pages
 * count for channels. The current page follows the variation either when it is passed as an
 * argument or when it is set on the scope's IWcmContextProvider.
 */
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.ChannelManagement;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Variations;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

/// <summary>
/// xUnit shares one WcmFixture among all classes of the "wcm" collection and does not run them in
/// parallel, so every test here must live with pages that other tests left in the store.
/// </summary>
[Collection("wcm")]
public class ChannelAndCurrentPageTests
{
    private readonly WcmFixture _wcm;

    public ChannelAndCurrentPageTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    [Fact]
    public async Task ChannelsComeFromThePublishedPagesOnly()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var channels = scope.ServiceProvider.GetRequiredService<IChannelManagementService>();
        var channel = Guid.NewGuid();
        var position = new NavigationPosition() { PublishingAppId = Guid.NewGuid() };
        // Both pages carry the same channel, but only the first gets published, so any difference
        // in the results comes from publishing alone.
        var published = await pages.CreatePageAsync(new PageData() { ChannelIds = { channel } }, "published", position);
        var draft = await pages.CreatePageAsync(new PageData() { ChannelIds = { channel } }, "draft", position);
        await pages.PublishAsync(await pages.GetVersionAsync(published.VersionId));

        // The draft page and the unknown id int.MaxValue are simply left out of the dictionary
        // rather than causing an error: only the published page appears as a key.
        var byPage = await channels.GetChannelsForPublishedPagesAsync(new List<PageId>() { published.PageId, draft.PageId, (PageId)int.MaxValue });
        Assert.Equal(new[] { published.PageId }, byPage.Keys);
        Assert.Equal(channel, Assert.Single(byPage[published.PageId]).ChannelId);
        // The rollup for the channel lists only the published page id, even though the draft
        // carries the same channel.
        var result = Assert.Single(await channels.QueryPublisingChannelsAsync(new ChannelRollupQuery() { ChannelIds = new List<Guid>() { channel } }));
        Assert.Equal(channel, result.ChannelId);
        Assert.Equal(new[] { published.PageId }, result.PageIds);
    }

    [Fact]
    public async Task CurrentPageIsTheNodesPageOrItsPageInTheTargetedVariation()
    {
        using var scope = _wcm.Scope();
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var created = await pages.CreatePageAsync(new PageData(), "current", new NavigationPosition() { PublishingAppId = Guid.NewGuid() });
        // This overload creates the page in variation 5 from the already created page rather than
        // at a navigation position.
        var inVariation = await pages.CreatePageAsync(new PageData(), created.PageId, (VariationId)5);

        Assert.Equal(created.PageId, pages.GetCurrentPage(created.NavigationNode).Id);
        // Passing variation 5 switches the answer from the node's own page to that page's version
        // in the variation.
        Assert.Equal(inVariation.PageId, pages.GetCurrentPage(created.NavigationNode, (VariationId)5).Id);
        // Setting VariationId on the scope's context provider has the same effect as passing it,
        // so the call with no argument now also returns the page in variation 5.
        scope.ServiceProvider.GetRequiredService<IWcmContextProvider>().VariationId = (VariationId)5;
        Assert.Equal(inVariation.PageId, pages.GetCurrentPage(created.NavigationNode).Id);
    }
}
