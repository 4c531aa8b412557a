// Stand-in for the WCM web service: the in-memory state of pages, their versions and navigation.
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WcmService;

/// <summary>
/// All state of the service. Routes read and change it only inside Wire.Answer, under its lock.
/// Other areas add their state in partial files of their own.
/// </summary>
public partial class Store
{
    private int _lastId;

    public Dictionary<PageId, Page> Pages { get; } = new Dictionary<PageId, Page>();

    /// <summary>
    /// Every version of every page, by version id.
    /// </summary>
    public Dictionary<int, IVersionedPageData> Versions { get; } = new Dictionary<int, IVersionedPageData>();

    public Dictionary<int, INavigationNode> Nodes { get; } = new Dictionary<int, INavigationNode>();

    /// <summary>
    /// The pages each user visited, by user identity.
    /// </summary>
    public Dictionary<string, List<VisitedPage>> VisitedPages { get; } = new Dictionary<string, List<VisitedPage>>();

    /// <summary>
    /// A new id, unique across everything the store holds.
    /// </summary>
    public int NextId() => ++_lastId;

    public Page GetPage(PageId pageId)
    {
        return pageId != null && Pages.TryGetValue(pageId, out var page) ? page : throw new RefusedException(404, $"Page {pageId} does not exist.");
    }

    public INavigationNode GetNode(int nodeId)
    {
        return Nodes.TryGetValue(nodeId, out var node) ? node : throw new RefusedException(404, $"Navigation node {nodeId} does not exist.");
    }

    public IVersionedPageData GetVersion(int versionId)
    {
        return Versions.TryGetValue(versionId, out var version) ? version : throw new RefusedException(404, $"Version {versionId} does not exist.");
    }

    public IEnumerable<IVersionedPageData> VersionsOf(PageId pageId) => Versions.Values.Where(v => v.PageId.Equals(pageId)).OrderBy(v => v.Id);

    /// <summary>
    /// The nodes under a parent (the roots of the app when parentId is null), by ordinal.
    /// </summary>
    public List<INavigationNode> ChildrenOf(int? parentId, Guid publishingAppId)
    {
        return Nodes.Values.Where(n => n.ParentId == parentId && (parentId != null || n.PublishingAppId == publishingAppId)).OrderBy(n => n.Ordinal).ToList();
    }

    /// <summary>
    /// A node of the class matching its data (page, page collection, page type), else a
    /// NavigationNode of the data's own type, placed at the position.
    /// </summary>
    public INavigationNode AddNode(NavigationData data, NavigationPosition position, string urlSegment)
    {
        var nodeType = data switch
        {
            PageCollectionNavigationData => typeof(PageCollectionNavigationNode<>),
            PageTypeNavigationData => typeof(PageTypeNavigationNode<>),
            PlainPageNavigationData => typeof(PageNavigationNode<>),
            _ => typeof(NavigationNode<>)
        };
        var node = (INavigationNode)Activator.CreateInstance(nodeType.MakeGenericType(data.GetType()));
        node.GetType().GetProperty(nameof(NavigationNode<NavigationData>.NodeData)).SetValue(node, data);
        node.Id = NextId();
        node.UrlSegment = urlSegment;
        node.NodeType = data switch
        {
            PageCollectionNavigationData => NavigationNodeType.PageCollection,
            PageTypeNavigationData => NavigationNodeType.PageType,
            PlainPageNavigationData => NavigationNodeType.Page,
            LinkNavigationData => NavigationNodeType.Link,
            _ => NavigationNodeType.Generic
        };
        Place(node, position ?? new NavigationPosition());
        Nodes[node.Id] = node;
        return node;
    }

    /// <summary>
    /// Puts the node under position.Parent (or beside Before/After), refusing an unknown parent or
    /// sibling and a url segment already used there, and renumbers the siblings.
    /// </summary>
    public void Place(INavigationNode node, NavigationPosition position)
    {
        var sibling = position.Before ?? position.After;
        var parentId = sibling != null ? GetNode(sibling.Value).ParentId : position.Parent;
        var appId = parentId != null ? GetNode(parentId.Value).PublishingAppId : sibling != null ? GetNode(sibling.Value).PublishingAppId : position.PublishingAppId;
        var siblings = ChildrenOf(parentId, appId).Where(n => n.Id != node.Id).ToList();
        if (node.UrlSegment != null && siblings.Any(n => string.Equals(n.UrlSegment, node.UrlSegment, StringComparison.OrdinalIgnoreCase)))
        {
            throw new RefusedException(409, $"The url segment '{node.UrlSegment}' is already used there.");
        }
        var index = position.Before != null ? siblings.FindIndex(n => n.Id == position.Before)
            : position.After != null ? siblings.FindIndex(n => n.Id == position.After) + 1
            : siblings.Count;
        siblings.Insert(index, node);
        node.ParentId = parentId;
        node.PublishingAppId = appId;
        for (var i = 0; i < siblings.Count; i++)
        {
            siblings[i].Ordinal = i;
        }
    }

    /// <summary>
    /// The node and every node under it.
    /// </summary>
    public List<INavigationNode> Subtree(INavigationNode node)
    {
        var nodes = new List<INavigationNode>() { node };
        for (var i = 0; i < nodes.Count; i++)
        {
            nodes.AddRange(Nodes.Values.Where(n => n.ParentId == nodes[i].Id).OrderBy(n => n.Ordinal));
        }
        return nodes;
    }

    /// <summary>
    /// The navigation nodes that point to the page.
    /// </summary>
    public IEnumerable<IPageNavigationNode> NodesOf(PageId pageId) => Nodes.Values.OfType<IPageNavigationNode>().Where(n => pageId.Equals(n.PageId));

    /// <summary>
    /// A new page in the variation, with its node at the url segment and position and a first
    /// checked-in version holding the data; refused without data or url segment.
    /// </summary>
    public CreatedPageWithNavigationInfo CreatePage(PageData data, string urlSegment, NavigationPosition position, VariationId variationId, string caller)
    {
        if (data == null || string.IsNullOrWhiteSpace(urlSegment))
        {
            throw new RefusedException(400, "A page needs page data and a url segment.");
        }
        var pageId = (PageId)NextId();
        NavigationData nodeData = data switch
        {
            PageCollectionData => new PageCollectionNavigationData() { PageId = pageId },
            PageTypeData => new PageTypeNavigationData() { PageId = pageId },
            _ => new PlainPageNavigationData() { PageId = pageId }
        };
        var node = (IPageNavigationNode)AddNode(nodeData, position, urlSegment);
        var page = new Page()
        {
            Id = pageId,
            PageType = data switch { PageCollectionData => PageType.PageCollection, PageTypeData => PageType.PageType, _ => PageType.Page },
            PageData = data,
            ParentPageId = node.ParentId != null && Nodes[node.ParentId.Value] is IPageNavigationNode parent ? parent.PageId : null,
            PublishingAppId = node.PublishingAppId,
            VariationId = variationId,
            UrlSegment = urlSegment,
            CreatedBy = caller,
            CreatedAt = DateTimeOffset.UtcNow
        };
        Pages[pageId] = page;
        var version = AddVersion(page, data, VersionStatus.CheckedIn, caller);
        return new CreatedPageWithNavigationInfo() { PageId = pageId, VersionId = version.Id, NavigationNode = node };
    }

    /// <summary>
    /// A new version of the page in the given status; it becomes the page's data.
    /// </summary>
    public IVersionedPageData AddVersion(Page page, PageData data, VersionStatus status, string caller)
    {
        IVersionedPageData version = status switch
        {
            VersionStatus.CheckedOut => new CheckedOutVersionPageData() { CheckedOutBy = caller },
            VersionStatus.Published => new PublishedVersionPageData() { PublishedAt = DateTimeOffset.UtcNow },
            _ => new VersionedPageData()
        };
        version.Id = NextId();
        version.PageId = page.Id;
        version.Status = status;
        version.PageData = data;
        version.CreatedBy = caller;
        version.CreatedAt = DateTimeOffset.UtcNow;
        Versions[version.Id] = version;
        page.PageData = data;
        return version;
    }
}
