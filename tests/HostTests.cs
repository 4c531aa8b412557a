/*
 * Checks the host wiring that AddCalraraWcmFx sets up on the fixture's host. Calling it twice must
 * still register each listed service once, and IWcmContext and IWcmContextProvider must be one
 * object in a scope. The options callback runs during the call itself. The variation set on a
 * scope goes out with requests unless the configured client is told to drop the context. A last
 * test pins the format of redirect links.
 */
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.HostConfiguration.Extensions;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Builders;
using Calrara.WebContentManagement.Fx.Cache;
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using Calrara.WebContentManagement.Fx.Page;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using Calrara.WebContentManagement.Models.Variations;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class HostTests
{
    private readonly WcmFixture _wcm;

    public HostTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    [Fact]
    public void AddCalraraWcmFxRegistersEveryServiceOnce()
    {
        // AddCalraraWcmFx is called twice on purpose: the loop below expects each service to be
        // registered once only.
        var services = _wcm.NewHost().AddCalraraWcmFx().AddCalraraWcmFx().BuildServiceProvider();
        using var scope = services.CreateScope();
        var types = new[]
        {
            typeof(IWcmContext), typeof(IWcmContextProvider), typeof(INavigationService), typeof(IPageService),
            typeof(IPageQueryService), typeof(IPageSocialService), typeof(IVariationsService), typeof(IPagePermissionService),
            typeof(IPageStatisticsService), typeof(IChannelManagementService), typeof(ITopicActivityFxService), typeof(IPublishingSettingService),
            typeof(WcmTargetedSynchronizedMemoryCache), typeof(IConfiguredHttpClient<WcmServiceApi>)
        };
        foreach (var type in types)
        {
            Assert.Single(scope.ServiceProvider.GetServices(type));
        }
        // One instance serves both interfaces, so a VariationId written through the provider is
        // what readers of IWcmContext see.
        Assert.Same(scope.ServiceProvider.GetRequiredService<IWcmContext>(), scope.ServiceProvider.GetRequiredService<IWcmContextProvider>());

        var invoked = 0;
        // The options callback counts as run after AddCalraraWcmFx alone, with no service provider
        // built yet, so it runs during registration and exactly once.
        _wcm.NewHost().AddCalraraWcmFx(options => invoked++);
        Assert.Equal(1, invoked);
    }

    [Fact]
    public async Task VariationOfTheScopeTravelsUnlessTheClientDropsIt()
    {
        using var scope = _wcm.Scope();
        scope.ServiceProvider.GetRequiredService<IWcmContextProvider>().VariationId = (VariationId)77;
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        // The position names no variation, yet the created page gets 77 from the scope's context.
        var created = await pages.CreatePageAsync(new PageData(), "in-variation-77", new NavigationPosition());
        Assert.Equal((VariationId)77, (await pages.GetPageAsync(created.PageId)).VariationId);

        var client = scope.ServiceProvider.GetRequiredService<IConfiguredHttpClient<WcmServiceApi>>();
        // IncludeWcmContext returns the same client instance rather than a copy, so its setting
        // sticks to that client object.
        Assert.Same(client, client.IncludeWcmContext(true));
        var request = new PageWithNavigationCreationRequest() { PageData = new PageData(), UrlSegment = "no-variation", Position = new NavigationPosition() };
        // With the context dropped, the raw post to the create route sends no variation, and the
        // page comes back with a null VariationId. The reply is read as an ApiResponse envelope
        // holding the created page info.
        var response = await client.IncludeWcmContext(false).PostAsJsonAsync("api/page/create/withnavigation", request);
        var withoutContext = await response.Content.ReadAsJsonAsync<ApiResponse<CreatedPageWithNavigationInfo>>();
        Assert.Null((await pages.GetPageAsync(withoutContext.Data.PageId)).VariationId);
    }

    [Fact]
    public void RedirectLinksCarryNodeAndPreviewOnlyWhenGiven()
    {
        // Redirect urls gain nodeid and preview only when these are passed. The bool goes into the
        // query through its default string form, "True".
        Assert.Equal("/api/redirect?pageid=5", HttpContract.Redirect.GetRedirectRelativeUrl((PageId)5));
        Assert.Equal("/api/redirect?pageid=5&nodeid=7&preview=True", HttpContract.Redirect.GetRedirectRelativeUrl((PageId)5, 7, true));
    }
}
