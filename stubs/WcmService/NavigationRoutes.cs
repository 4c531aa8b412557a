// Stand-in for the WCM web service: the navigation routes (api/navigation...).
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Navigation.HttpContractModels;
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WcmService;

public static class NavigationRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapBody(store, "api/navigation", (CreateNavigationRequest body, HttpRequest _) => store.CreateNode(body?.NodeData, body?.Position));
        app.MapBody(store, "api/navigation/update", (INavigationNode node, HttpRequest _) => store.UpdateNode(node));
        app.MapBody(store, "api/navigation/move", (MoveRequest body, HttpRequest _) => store.Move(body?.Node?.Id ?? 0, body?.NewPosition));
        app.MapBody(store, "api/navigation/validatemovepagecoll", (MovePageCollRequest body, HttpRequest _) => store.ValidateCollectionMove(body?.PageCollectionId ?? 0, body?.TargetPublishingAppId ?? Guid.Empty));
        app.MapBody(store, "api/navigation/movepagecoll", (MovePageCollRequest body, HttpRequest _) => store.MoveCollection(body?.PageCollectionId ?? 0, body?.TargetPublishingAppId ?? Guid.Empty));
        app.MapBody(store, "api/navigation/parents", (INavigationNode node, HttpRequest request) => Store.OfTypes(store.ParentsOf(store.GetNode(node?.Id ?? 0)), NodeTypes(request)));
        app.MapBody(store, "api/navigation/children", (INavigationNode node, HttpRequest request) =>
        {
            var parent = store.GetNode(node?.Id ?? 0);
            return Store.OfTypes(store.Descendants(parent.Id, parent.PublishingAppId, request.QueryInt("depth") ?? 1), NodeTypes(request));
        });
        app.MapPost("api/navigation/publishingapp/children", (HttpRequest request) => Wire.Answer(store, () =>
        {
            var appId = Guid.TryParse(request.Query("publishingAppId"), out var id) ? id : Guid.Empty;
            return Store.OfTypes(store.Descendants(null, appId, request.QueryInt("depth") ?? 1), NodeTypes(request));
        }));
        app.MapBody(store, "api/navigation/nodes/byids", (int[] ids, HttpRequest _) => (ids ?? Array.Empty<int>()).Distinct().Where(store.Nodes.ContainsKey).ToDictionary(id => id, id => store.Nodes[id]));
        app.MapGet("api/navigation/tree/bypath", (HttpRequest request) => Wire.Answer(store, () => store.Tree(store.FindByPath(request.Query("path"), Guid.TryParse(request.Query("publishingAppId"), out var appId) ? appId : null), NodeTypes(request))));
        app.MapGet("api/navigation/tree/byid", (HttpRequest request) => Wire.Answer(store, () => store.Tree(store.GetNode(request.QueryInt("nodeId") ?? 0), NodeTypes(request))));
        app.MapBody(store, "api/navigation/pagenodes/byids", (PageId[] pageIds, HttpRequest request) => store.PageNodes(pageIds, NodeTypes(request)));
        app.MapDelete("api/navigation/linknode/{id:int}", (int id) => Wire.Answer(store, () => store.DeleteLinkNode(id)));
    }

    /// <summary>
    /// The nodeTypes flags of the request; all (-1) when absent.
    /// </summary>
    private static int NodeTypes(HttpRequest request) => request.QueryInt("nodeTypes") ?? -1;
}
