// Stand-in for the WCM web service: the batch page query route (api/pages/batchquery).
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WcmService;

public static class QueryRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/pages/batchquery", async (HttpRequest request) =>
        {
            var queries = await request.BodyAsync<List<BatchQueryPages>>() ?? new List<BatchQueryPages>();
            return Wire.Answer(store, () => new BatchQueryPagesResult() { Results = queries.Select(q => (IList<Page>)store.QueryPages(q)).ToList() });
        });
    }
}
