// Stand-in for the WCM web service: the variation routes (api/variation...).
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WcmService;

public static class VariationRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/variation/create", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<VariationCreationRequest>();
            return Wire.Answer(store, () => store.AddVariation(body ?? throw new RefusedException(400, "A variation creation request is needed."), request.Caller()));
        });

        app.MapGet("api/variation", (HttpRequest request) =>
        {
            var appId = Guid.TryParse(request.Query("AppInstanceId"), out var id) ? id : (Guid?)null;
            return Wire.Answer(store, () => (IList<Variation>)store.VariationsOf(appId));
        });

        app.MapPost("api/variation", async (HttpRequest request) =>
        {
            var appIds = await request.BodyAsync<Guid[]>() ?? Array.Empty<Guid>();
            return Wire.Answer(store, () => appIds.Distinct().ToDictionary(a => a, a => (IList<Variation>)store.VariationsOf(a)));
        });

        app.MapPost("api/variation/update", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<Variation>();
            return Wire.Answer(store, () => store.UpdateVariation(body ?? throw new RefusedException(400, "A variation is needed.")));
        });

        app.MapPost("api/variation/delete", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<Variation>();
            return Wire.Answer(store, () => store.DeleteVariation(body?.Id));
        });

        // Answers how many pages lie in a stored variation: the pages whose topic ids follow a
        // variation's url segment.
        app.MapPut("api/variation/update/property", () => Wire.Answer(store, () => store.Pages.Values.Count(p => p.VariationId != null && store.Variations.ContainsKey(p.VariationId))));
    }
}
