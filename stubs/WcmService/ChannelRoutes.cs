// Stand-in for the WCM web service: the publishing channel routes (api/channel...).
using Calrara.WebContentManagement.Models.ChannelManagement;
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WcmService;

public static class ChannelRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/channel/publishedchannelsbypages", async (HttpRequest request) =>
        {
            var pageIds = await request.BodyAsync<List<PageId>>();
            return Wire.Answer(store, () => pageIds.Distinct()
                .Select(id => (id, data: PublishedData(store, id)))
                .Where(p => p.data != null)
                .ToDictionary(p => p.id, p => (IList<PublishingChannelPage>)p.data.ChannelIds.Select(c => new PublishingChannelPage() { ChannelId = c, PageId = p.id }).ToList()));
        });

        app.MapPost("api/channel/query", async (HttpRequest request) =>
        {
            var query = await request.BodyAsync<ChannelRollupQuery>();
            return Wire.Answer(store, () => store.Pages.Keys
                .SelectMany(id => PublishedData(store, id)?.ChannelIds.Select(c => (channel: c, id)) ?? [])
                .Where(p => query.ChannelIds == null || query.ChannelIds.Count == 0 || query.ChannelIds.Contains(p.channel))
                .GroupBy(p => p.channel)
                .Select(g => new PublisingChannelQueryResult() { ChannelId = g.Key, PageIds = g.Select(p => p.id).ToList() })
                .ToList());
        });
    }

    /// <summary>
    /// The data of the page's published version, or null when the page is unknown or unpublished.
    /// </summary>
    private static PageData PublishedData(Store store, PageId pageId)
    {
        return store.Pages.ContainsKey(pageId) ? store.VersionsOf(pageId).LastOrDefault(v => v.Status == VersionStatus.Published)?.PageData : null;
    }
}
