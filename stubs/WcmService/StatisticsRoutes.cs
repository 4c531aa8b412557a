// Stand-in for the WCM web service: the page statistics routes (api/pagestatistics...).
using Calrara.WebContentManagement.Models.PageStatistics;

namespace Calrara.WcmService;

public static class StatisticsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/pagestatistics/pageviewedregister", async (HttpRequest request) =>
        {
            var register = await request.BodyAsync<PageViewedRegister>();
            return Wire.Answer(store, () => store.RegisterView(register?.PageId, request.RequireUser(),
                bool.TryParse(request.Query("visitedPage"), out var visited) ? visited : throw new RefusedException(400, "visitedPage must be true or false.")));
        });
    }
}
