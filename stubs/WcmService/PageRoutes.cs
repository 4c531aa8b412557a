// Stand-in for the WCM web service: the page routes (api/page...).
using Calrara.WebContentManagement.Models.PageArchive;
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
            return Wire.Answer(store, () => store.CreatePage(body?.PageData, body?.UrlSegment, body?.Position, VariationOf(request), request.Caller()));
        });

        app.MapGet("api/page", (HttpRequest request) => Wire.Answer(store, () => store.GetPage((PageId)request.QueryInt("pageId").GetValueOrDefault())));

        app.MapBody(store, "api/page/create/variationpage", (VariationPageCreationRequest body, HttpRequest request) => store.CreateVariationPage(body, VariationOf(request), request.Caller()));
        app.MapPost("api/page/copy", (HttpRequest request) => Wire.Answer(store, () => store.CopyPage(PageIdOf(request, "pageId"), PageIdOf(request, "targetParentPageId"), request.Caller())));
        app.MapGet("api/page/all", (HttpRequest request) => Wire.Answer(store, () => store.AllPages(request.QueryInt("typesToGet") ?? -1, VariationOf(request))));
        app.MapBody(store, "api/page/getpages", (PageId[] pageIds, HttpRequest _) => (pageIds ?? Array.Empty<PageId>()).Where(id => id != null && store.Pages.ContainsKey(id)).Distinct().ToDictionary(id => id, id => store.Pages[id]));
        app.MapBody(store, "api/page/getpagebyversion", (IVersionedPageData version, HttpRequest _) => store.PageOfVersion(version?.Id ?? 0));
        // The variation pages with their stored variations, after the page itself with its app's
        // default variation when one is stored.
        app.MapBody(store, "api/page/getvariations", (Page page, HttpRequest _) =>
        {
            var original = store.GetPage(page?.Id);
            var defaultVariation = store.VariationsOf(original.PublishingAppId).FirstOrDefault(v => v.IsDefault);
            var variationPages = store.Pages.Values.Where(p => original.Id.Equals(p.OriginalPageId)).OrderBy(p => p.Id.Value)
                .Select(p => new VariationPage() { Page = p, Variation = p.VariationId != null ? store.Variations.GetValueOrDefault(p.VariationId) : null });
            return (defaultVariation == null ? variationPages : variationPages.Prepend(new VariationPage() { Page = original, Variation = defaultVariation })).ToList();
        });
        app.MapPost("api/page/clearpagescache", async (HttpRequest request) =>
        {
            var pageIds = await request.BodyAsync<PageId[]>();
            return Wire.Answer(store, () => (pageIds ?? Array.Empty<PageId>()).ToList().ForEach(id => store.GetPage(id)));
        });

        // Page types by the apps their nodes are in (every app with tenantScope); "all" lifts an
        // authorization check that this service does not make.
        app.MapBody(store, "api/page/getpagetypestitleinapp", (Guid[] appIds, HttpRequest request) =>
        {
            var tenantScope = bool.TryParse(request.Query("tenantScope"), out var tenant) && tenant;
            return Store.PageTypeTitles(store.Pages.Values.Where(p => p.PageType == PageType.PageType
                && (tenantScope || store.NodesOf(p.Id).Any(n => appIds?.Contains(n.PublishingAppId) == true))));
        });
        app.MapBody(store, "api/page/getpagetypestitle", (int[] pageTypeIds, HttpRequest _) => Store.PageTypeTitles((pageTypeIds ?? Array.Empty<int>()).Distinct().Select(id =>
        {
            var page = store.GetPage((PageId)id);
            return page.PageType == PageType.PageType ? page : throw new RefusedException(400, $"Page {id} is not a page type.");
        })));

        app.MapGet("api/page/getversioninformation", (HttpRequest request) => Wire.Answer(store, () => store.VersionsOf(store.GetPage(PageIdOf(request, "pageId")).Id).Reverse()
            .Select(v => new VersionInformation() { VersionId = v.Id, Status = v.Status, CreatedBy = v.CreatedBy, CreatedAt = v.CreatedAt }).ToList()));
        app.MapGet("api/page/version", (HttpRequest request) => Wire.Answer(store, () => store.GetVersion(request.QueryInt("versionId") ?? 0)));
        app.MapGet("api/page/checkedout", (HttpRequest request) => Wire.Answer(store, () => (ICheckedOutVersionPageData)store.CheckedOutOf(store.GetPage(PageIdOf(request, "pageId")).Id)));
        app.MapGet("api/page/published", (HttpRequest request) => Wire.Answer(store, () =>
        {
            var page = store.GetPage(PageIdOf(request, "pageId"));
            return (IPublishedVersionPageData)store.VersionsOf(page.Id).LastOrDefault(v => v.Status == VersionStatus.Published)
                ?? throw new RefusedException(404, $"Page {page.Id} has no published version.");
        }));
        app.MapPost("api/page/checkout", (HttpRequest request) => Wire.Answer(store, () => store.CheckOut(PageIdOf(request, "pageId"), request.Caller())));
        app.MapBody(store, "api/page/savestate", (ICheckedOutVersionPageData version, HttpRequest request) => store.SaveState(version, request.Caller()));
        app.MapBody(store, "api/page/takecheckout", (ICheckedOutVersionPageData version, HttpRequest request) =>
            (ICheckedOutVersionPageData)store.Restate(store.VersionIn(version?.Id ?? 0, VersionStatus.CheckedOut), VersionStatus.CheckedOut, request.Caller()));
        app.MapBody(store, "api/page/undocheckout", (ICheckedOutVersionPageData version, HttpRequest _) => store.UndoCheckOut(version?.Id ?? 0));
        app.MapBody(store, "api/page/checkin", (ICheckedOutVersionPageData version, HttpRequest request) =>
            store.Restate(store.VersionIn(version?.Id ?? 0, VersionStatus.CheckedOut), VersionStatus.CheckedIn, request.Caller(), version.PageData));
        app.MapBody(store, "api/page/publish", (IVersionedPageData version, HttpRequest request) => store.Publish(version?.Id ?? 0, request.Caller()));
        app.MapBody(store, "api/page/unpublish", (IPublishedVersionPageData version, HttpRequest request) =>
            store.Restate(store.VersionIn(version?.Id ?? 0, VersionStatus.Published), VersionStatus.Retired, request.Caller()));
        app.MapBody(store, "api/page/revert", (IVersionedPageData version, HttpRequest request) => store.Revert(version?.Id ?? 0, request.Caller()));
        app.MapGet("api/page/mergeversionlayout", (HttpRequest request) => Wire.Answer(store, () => store.MergeLayouts(request.QueryInt("versionId") ?? 0, request.QueryInt("parentLayoutVersionId"))));

        app.MapGet("api/page/archive/validate", (HttpRequest request) => Wire.Answer(store, () => store.ValidateArchive(PageIdOf(request, "pageId"))));
        app.MapBody(store, "api/page/archive", (string comment, HttpRequest request) => store.Archive(PageIdOf(request, "pageId"), comment));
        app.MapBody(store, "api/page/restore", (RestorePageMessage message, HttpRequest _) => store.Restore(message));
        app.MapPost("api/page/version/switchparentpage", (HttpRequest request) => Wire.Answer(store, () => store.SwitchParentPage(PageIdOf(request, "fromPageId"), PageIdOf(request, "toPageId"))));

        app.MapBody(store, "api/page/visitedpages", (PageId[] pageIds, HttpRequest request) => store.VisitsOf(request.Caller(), pageIds));
        app.MapBody(store, "api/page/visitedpages/{userIdentity}", (PageId[] pageIds, HttpRequest request) => store.VisitsOf((string)request.RouteValues["userIdentity"], pageIds));
        app.MapBody(store, "api/page/visitedpages/{userIdentity}", (PageId[] pageIds, HttpRequest request) => store.AddVisits((string)request.RouteValues["userIdentity"], pageIds), "PUT");
        app.MapBody(store, "api/page/visitedpageswithusercontext", (PageId[] pageIds, HttpRequest request) => store.VisitsOf(request.RequireUser(), pageIds));
        app.MapBody(store, "api/page/visitedpages/add", (PageId[] pageIds, HttpRequest request) => store.AddVisits(request.RequireUser(), pageIds));
        app.MapBody(store, "api/page/getpageaccessidentities", (List<int> pageIds, HttpRequest _) => store.AccessIdentities(pageIds));
    }

    /// <summary>
    /// The variation the request is made in (variationid), or null.
    /// </summary>
    public static VariationId VariationOf(HttpRequest request)
    {
        var id = request.QueryInt("variationid");
        return id != null ? (VariationId)id.Value : null;
    }

    /// <summary>
    /// The page id in the query parameter, or null.
    /// </summary>
    public static PageId PageIdOf(HttpRequest request, string name)
    {
        var id = request.QueryInt(name);
        return id != null ? (PageId)id.Value : null;
    }

    /// <summary>
    /// Maps a route of the verb whose reply the work computes from the JSON body and the request.
    /// </summary>
    public static void MapBody<TBody, TResult>(this WebApplication app, Store store, string route, Func<TBody, HttpRequest, TResult> work, string verb = "POST")
    {
        app.MapMethods(route, new[] { verb }, async (HttpRequest request) =>
        {
            var body = await request.BodyAsync<TBody>();
            return Wire.Answer(store, () => work(body, request));
        });
    }
}
