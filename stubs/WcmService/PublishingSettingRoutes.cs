// Stand-in for the WCM web service: the publishing setting routes (api/publishingsetting...).
using Calrara.WebContentManagement.Models.PublishingSetting;

namespace Calrara.WcmService;

public static class PublishingSettingRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/publishingsetting/create", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<PublishingSetting>();
            return Wire.Answer(store, () => store.SavePublishingSetting(new PublishingSetting() { Name = body?.Name, JsonValue = body?.JsonValue }));
        });

        app.MapGet("api/publishingsetting", (HttpRequest request) =>
        {
            var name = request.Query("settingName");
            return Wire.Answer(store, () => store.PublishingSettings.Values.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new RefusedException(404, $"No publishing setting is named '{name}'."));
        });

        app.MapGet("api/publishingsetting/getall", () => Wire.Answer(store, () => (IList<PublishingSetting>)store.PublishingSettings.Values.OrderBy(s => s.Id).ToList()));

        app.MapPost("api/publishingsetting/update", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<PublishingSetting>();
            return Wire.Answer(store, () =>
            {
                store.GetPublishingSetting(body?.Id ?? 0);
                return store.SavePublishingSetting(body);
            });
        });

        app.MapPost("api/publishingsetting/delete", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<PublishingSetting>();
            return Wire.Answer(store, () =>
            {
                var setting = store.GetPublishingSetting(body?.Id ?? 0);
                store.PublishingSettings.Remove(setting.Id);
                return setting;
            });
        });
    }
}
