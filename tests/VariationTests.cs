/*
 * Tests the variations service: add, read, update and delete, per-app lookups, default handling,
 * author recording, and URL segments that must be unique regardless of case. Variations are placed
 * in an app by AddInApp, which first adds and then updates. Each test makes its own app ids and
 * segments so they do not clash on the shared service.
 */
using Calrara.Fx.HostConfiguration.Extensions;
using Calrara.Fx.Models.Language;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Variations;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

using Variation = Calrara.WebContentManagement.Models.Variations.Variation;

[Collection("wcm")]
public class VariationTests
{
    private readonly WcmFixture _wcm;

    public VariationTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    /// <summary>
    /// Add takes no app, so the app id and default flag are set on the result and sent through
    /// Update, whose result is returned.
    /// </summary>
    private static async Task<Variation> AddInApp(IVariationsService service, Guid app, bool isDefault)
    {
        var added = await service.Add(new MultilingualString { { LanguageTag.English, "Variation" } }, $"v-{Guid.NewGuid()}", null, null);
        added.AppInstanceId = app;
        added.IsDefault = isDefault;
        return await service.Update(added);
    }

    [Fact]
    public async Task VariationsAreAddedReadUpdatedAndDeleted()
    {
        using var scope = _wcm.Scope("alice");
        var service = scope.ServiceProvider.GetRequiredService<IVariationsService>();
        var app = Guid.NewGuid();
        var other = Guid.NewGuid();
        var first = await AddInApp(service, app, true);
        var second = await AddInApp(service, app, false);

        // Variations of an app come back in the order they were created.
        Assert.Equal(new[] { first.Id, second.Id }, (await service.GetAsync(app)).Select(v => v.Id));
        Assert.Contains(second.Id, (await service.GetAsync()).Select(v => v.Id));
        var perApp = await service.GetAsync(new[] { app, other });
        Assert.Equal(2, perApp[app].Count);
        // An app with no variations still gets a key, mapped to an empty list.
        Assert.Empty(perApp[other]);
        Assert.Equal(first.Id, (await service.GetDefaultAsync(app)).Id);
        Assert.True((await service.GetDefaultAsync()).IsDefault);

        // Delete returns the deleted variation.
        Assert.Equal(second.UrlSegment, (await service.Delete(second)).UrlSegment);
        Assert.Equal(new[] { first.Id }, (await service.GetAsync(app)).Select(v => v.Id));
        await service.UpdatePageTopicIdWhenVariationsRoutePropertyChanged();
        var unserved = _wcm.NewHost().SetServiceBaseAddress(Constants.WCMServices.WebApp.Id, new Uri(_wcm.Address, "unserved/")).AddCalraraWcmFx().BuildServiceProvider();
        using var unservedScope = unserved.CreateScope();
        await Assert.ThrowsAsync<HttpRequestException>(async () => await unservedScope.ServiceProvider.GetRequiredService<IVariationsService>().UpdatePageTopicIdWhenVariationsRoutePropertyChanged());
    }

    [Fact]
    public async Task AddRecordsTheAuthorOrTheCallerAndRefusesATakenUrlSegment()
    {
        using var scope = _wcm.Scope("alice");
        var service = scope.ServiceProvider.GetRequiredService<IVariationsService>();
        var names = new MultilingualString { { LanguageTag.English, "Campaign" } };
        var segment = $"v-{Guid.NewGuid()}";

        Assert.Equal("bob", (await service.Add(names, segment, null, null, "bob")).Author);
        // When no author is given, the caller's host identity is recorded.
        Assert.Equal("calrara-fx-host", (await service.Add(names, $"v-{Guid.NewGuid()}", null, null)).Author);
        // The same segment in upper case is refused, so segments are compared without regard to
        // case.
        var refused = await Assert.ThrowsAsync<HttpRequestException>(async () => await service.Add(names, segment.ToUpperInvariant(), null, null));
        Assert.StartsWith("VariationsServiceOverHttp_Add", refused.Message);
    }

    [Fact]
    public async Task MakingAVariationDefaultEndsTheOtherDefaultOfItsApp()
    {
        using var scope = _wcm.Scope("alice");
        var service = scope.ServiceProvider.GetRequiredService<IVariationsService>();
        var app = Guid.NewGuid();
        var first = await AddInApp(service, app, true);
        // Making the second variation default clears the first one's flag in the same app.
        var second = await AddInApp(service, app, true);

        Assert.Equal(new[] { second.Id }, (await service.GetAsync(app)).Where(v => v.IsDefault).Select(v => v.Id));
        await service.Delete(first);
        Assert.Equal(new[] { second.Id }, (await service.GetAsync(app)).Select(v => v.Id));
    }
}
