/*
 * Runs one publishing setting through add, read, update, list and delete, in that order, as alice
 * against the shared service. The name carries a new Guid so it cannot clash with settings left by
 * other tests or earlier runs. After the delete, reading by name must fail with an
 * HttpRequestException whose message starts with the client method's name.
 */
using Calrara.WebContentManagement.Fx.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class PublishingSettingTests
{
    private readonly WcmFixture _wcm;

    public PublishingSettingTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    [Fact]
    public async Task SettingsAreAddedReadUpdatedAndDeleted()
    {
        using var scope = _wcm.Scope("alice");
        var service = scope.ServiceProvider.GetRequiredService<IPublishingSettingService>();
        var name = $"setting-{Guid.NewGuid()}";

        var added = await service.Add(name, "{\"a\":1}");
        Assert.Equal("{\"a\":1}", (await service.GetAsync(name)).JsonValue);
        // The object returned by Add is changed and sent back, so it keeps whatever identity the
        // service gave it.
        added.JsonValue = "{\"a\":2}";
        await service.Update(added);
        Assert.Equal("{\"a\":2}", (await service.GetAsync(name)).JsonValue);
        Assert.Contains((await service.GetAllAsync()), s => s.Id == added.Id && s.Name == name);

        // Delete returns the removed setting, so its name can be compared.
        Assert.Equal(name, (await service.Delete(added)).Name);
        Assert.DoesNotContain((await service.GetAllAsync()), s => s.Id == added.Id);
        var refused = await Assert.ThrowsAsync<HttpRequestException>(async () => await service.GetAsync(name));
        // The refusal message starts with the service-and-method prefix, which tells the reader
        // which call failed.
        Assert.StartsWith("PublishingSettingServiceOverHttp_GetAsync", refused.Message);
    }
}
