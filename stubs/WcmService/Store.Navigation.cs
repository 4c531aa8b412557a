// Stand-in for the WCM web service: building, reading and moving the navigation tree.
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WcmService;

public partial class Store
{
    /// <summary>
    /// Whether the node is of one of the nodeTypes flags; -1 or less takes every node.
    /// </summary>
    public static bool IsOfTypes(INavigationNode node, int nodeTypes) => nodeTypes <= -1 || ((int)node.NodeType & nodeTypes) != 0;

    public static List<INavigationNode> OfTypes(IEnumerable<INavigationNode> nodes, int nodeTypes) => nodes.Where(n => IsOfTypes(n, nodeTypes)).ToList();

    /// <summary>
    /// A node for the data at the position. Page data must point to a stored page; the node takes
    /// that page's url segment.
    /// </summary>
    public INavigationNode CreateNode(NavigationData data, NavigationPosition position)
    {
        if (data == null)
        {
            throw new RefusedException(400, "The request holds no node data.");
        }
        return AddNode(data, position, data is PlainPageNavigationData pageData ? GetPage(pageData.PageId).UrlSegment : null);
    }

    /// <summary>
    /// Replaces the data of the stored node with that id by the data given, which must be of the
    /// same type.
    /// </summary>
    public INavigationNode UpdateNode(INavigationNode update)
    {
        var node = GetNode(update?.Id ?? 0);
        if (update.Data?.GetType() != node.Data.GetType())
        {
            throw new RefusedException(400, $"Node {node.Id} holds {node.Data.GetType().Name}, not {update.Data?.GetType().Name ?? "nothing"}.");
        }
        if (update.Data is PlainPageNavigationData pageData)
        {
            GetPage(pageData.PageId);
        }
        node.GetType().GetProperty(nameof(NavigationNode<NavigationData>.NodeData)).SetValue(node, update.Data);
        return node;
    }

    public void DeleteLinkNode(int nodeId)
    {
        var node = GetNode(nodeId);
        if (node.NodeType != NavigationNodeType.Link)
        {
            throw new RefusedException(400, $"Node {nodeId} is a {node.NodeType} node, not a link node.");
        }
        if (Nodes.Values.Any(n => n.ParentId == nodeId))
        {
            throw new RefusedException(409, $"Link node {nodeId} has child nodes.");
        }
        Nodes.Remove(nodeId);
        Renumber(node.ParentId, node.PublishingAppId);
    }

    /// <summary>
    /// The ancestors of the node, its parent first, up to the root.
    /// </summary>
    public List<INavigationNode> ParentsOf(INavigationNode node)
    {
        var parents = new List<INavigationNode>();
        for (var id = node.ParentId; id != null; id = parents[^1].ParentId)
        {
            parents.Add(GetNode(id.Value));
        }
        return parents;
    }

    /// <summary>
    /// The nodes under a parent (the app's roots when parentId is null) down to depth levels, each
    /// followed by its own descendants, siblings by ordinal.
    /// </summary>
    public List<INavigationNode> Descendants(int? parentId, Guid publishingAppId, int depth)
    {
        return depth < 1 ? new List<INavigationNode>()
            : ChildrenOf(parentId, publishingAppId).SelectMany(n => Descendants(n.Id, n.PublishingAppId, depth - 1).Prepend(n)).ToList();
    }

    /// <summary>
    /// The node with its parents, siblings and children of the nodeTypes.
    /// </summary>
    public NavigationResult Tree(INavigationNode node, int nodeTypes)
    {
        return new NavigationResult()
        {
            Node = node,
            Parents = OfTypes(ParentsOf(node), nodeTypes),
            Siblings = OfTypes(ChildrenOf(node.ParentId, node.PublishingAppId).Where(n => n.Id != node.Id), nodeTypes),
            Children = OfTypes(ChildrenOf(node.Id, node.PublishingAppId), nodeTypes)
        };
    }

    /// <summary>
    /// The one node that the url segments of the path (from a root, joined with '/') lead to; from
    /// a root of the publishing app when one is given.
    /// </summary>
    public INavigationNode FindByPath(string path, Guid? publishingAppId)
    {
        var segments = (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (segments.Length == 0)
        {
            throw new RefusedException(400, "The path holds no url segment.");
        }
        List<INavigationNode> found = null;
        foreach (var segment in segments)
        {
            var candidates = found == null ? Nodes.Values.Where(n => n.ParentId == null && (publishingAppId == null || n.PublishingAppId == publishingAppId)) : found.SelectMany(n => ChildrenOf(n.Id, n.PublishingAppId));
            found = candidates.Where(n => string.Equals(n.UrlSegment, segment, StringComparison.OrdinalIgnoreCase)).ToList();
        }
        return found.Count switch
        {
            0 => throw new RefusedException(404, $"No node is at the path '{path}'."),
            1 => found[0],
            _ => throw new RefusedException(409, $"The path '{path}' leads to {found.Count} nodes.")
        };
    }

    /// <summary>
    /// The page navigation nodes of the nodeTypes of each page id; pages with none are left out.
    /// </summary>
    public Dictionary<PageId, List<IPageNavigationNode>> PageNodes(PageId[] pageIds, int nodeTypes)
    {
        return (pageIds ?? Array.Empty<PageId>()).Where(id => id != null).Distinct()
            .Select(id => (id, nodes: NodesOf(id).Where(n => IsOfTypes(n, nodeTypes)).OrderBy(n => n.Id).ToList()))
            .Where(p => p.nodes.Count > 0)
            .ToDictionary(p => p.id, p => p.nodes);
    }

    /// <summary>
    /// Moves the node with its subtree to the position, after checking that the node exists and is
    /// not a link node, that the position's node exists and is not in the node's own subtree. A
    /// broken rule is reported in the result's ErrorCode and nothing moves.
    /// </summary>
    public MoveNavigationNodeResult Move(int nodeId, NavigationPosition position)
    {
        position ??= new NavigationPosition();
        var target = position.Before ?? position.After ?? position.Parent;
        var error = !Nodes.TryGetValue(nodeId, out var node) ? MoveNavigationNodeErrorCode.NodeNotFound
            : node.NodeType == NavigationNodeType.Link ? MoveNavigationNodeErrorCode.LinkNodeCannotMove
            : target != null && !Nodes.ContainsKey(target.Value) ? MoveNavigationNodeErrorCode.ParentNotFound
            : target != null && Subtree(node).Any(n => n.Id == target) ? MoveNavigationNodeErrorCode.MoveUnderItself
            : MoveNavigationNodeErrorCode.None;
        if (error != MoveNavigationNodeErrorCode.None)
        {
            return new MoveNavigationNodeResult() { ErrorCode = error };
        }
        var (oldParentId, oldAppId) = (node.ParentId, node.PublishingAppId);
        if (position.PublishingAppId == Guid.Empty)
        {
            position.PublishingAppId = oldAppId;
        }
        Place(node, position);
        Renumber(oldParentId, oldAppId);
        Relink(node);
        return new MoveNavigationNodeResult() { Node = node };
    }

    /// <summary>
    /// The url segments of the target app's roots that the page collection node's segment clashes
    /// with; nothing moves.
    /// </summary>
    public MovePageCollectionValidationResult ValidateCollectionMove(int nodeId, Guid targetPublishingAppId)
    {
        var node = GetNode(nodeId);
        if (node.NodeType != NavigationNodeType.PageCollection)
        {
            throw new RefusedException(400, $"Node {nodeId} is not a page collection node.");
        }
        var conflicts = ChildrenOf(null, targetPublishingAppId)
            .Where(n => n.Id != nodeId && string.Equals(n.UrlSegment, node.UrlSegment, StringComparison.OrdinalIgnoreCase))
            .Select(n => n.UrlSegment).ToList();
        return new MovePageCollectionValidationResult() { IsValid = conflicts.Count == 0, ConflictingUrlSegments = conflicts };
    }

    /// <summary>
    /// Moves the page collection node and its subtree to the roots of the target app, refused when
    /// the move validation finds conflicts.
    /// </summary>
    public MovePageCollectionResult MoveCollection(int nodeId, Guid targetPublishingAppId)
    {
        var validation = ValidateCollectionMove(nodeId, targetPublishingAppId);
        if (!validation.IsValid)
        {
            throw new RefusedException(409, $"The target app already has a root at '{string.Join("', '", validation.ConflictingUrlSegments)}'.");
        }
        return new MovePageCollectionResult() { Success = true, Node = Move(nodeId, new NavigationPosition() { PublishingAppId = targetPublishingAppId }).Node };
    }

    /// <summary>
    /// Numbers the nodes under a parent (the app's roots when null) 0, 1, ... by their ordinal.
    /// </summary>
    private void Renumber(int? parentId, Guid publishingAppId)
    {
        var siblings = ChildrenOf(parentId, publishingAppId);
        for (var i = 0; i < siblings.Count; i++)
        {
            siblings[i].Ordinal = i;
        }
    }

    /// <summary>
    /// After the node was placed: its subtree takes its publishing app, and the pages of the
    /// subtree's nodes take their node's app, url segment and parent page.
    /// </summary>
    private void Relink(INavigationNode root)
    {
        foreach (var node in Subtree(root))
        {
            node.PublishingAppId = root.PublishingAppId;
            if (node is IPageNavigationNode pageNode && pageNode.PageId != null && Pages.TryGetValue(pageNode.PageId, out var page))
            {
                page.PublishingAppId = node.PublishingAppId;
                page.UrlSegment = node.UrlSegment;
                page.ParentPageId = node.ParentId != null && Nodes[node.ParentId.Value] is IPageNavigationNode parent ? parent.PageId : null;
            }
        }
    }
}
