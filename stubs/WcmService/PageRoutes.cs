// Stand-in for the WCM web service: the page routes (api/page...).
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WcmService;

public static class PageRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/page/create/withnavigation", async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<PageWithNavigationCreationRequest>();
            return Wire.Answer(store, () => store.CreatePage(body.PageData, body.UrlSegment, body.Position, VariationOf(request), request.Caller()));
        });

        app.MapGet("api/page", (HttpRequest request) => Wire.Answer(store, () => store.GetPage((PageId)request.QueryInt("pageId").GetValueOrDefault())));
    }

    /// <summary>
    /// The variation the request is made in (variationid), or null.
    /// </summary>
    public static VariationId VariationOf(HttpRequest request)
    {
        var id = request.QueryInt("variationid");
        return id != null ? (VariationId)id.Value : null;
    }
}
