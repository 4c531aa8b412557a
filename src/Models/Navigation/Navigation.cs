/*
 * Models the navigation tree as nodes that hold an id, an optional parent, an ordinal among
 * siblings, a publishing app, a type and a url segment, and that carry a typed data object. The
 * generic node classes tie a node to its data type, and page-backed nodes read their page id from
 * that data. Positions, results that hold a node with its parents, siblings and children, and move
 * outcomes are plain shapes passed to and from the navigation calls.
 */
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WebContentManagement.Models.Navigation;

/// <summary>
/// Node types as flags, so that a nodeTypes bitmask can pick several; -1 or less means all.
/// </summary>
[Flags]
public enum NavigationNodeType
{
    /// <summary>
    /// Each value is a single bit, so types combine into one mask; for example, Page |
    /// PageCollection = 6.
    /// </summary>
    Generic = 1,
    Page = 2,
    PageCollection = 4,
    PageType = 8,
    Link = 16
}

public interface INavigationNode
{
    int Id { get; set; }
    int? ParentId { get; set; }
    int Ordinal { get; set; }
    Guid PublishingAppId { get; set; }
    NavigationNodeType NodeType { get; set; }
    string UrlSegment { get; set; }
    NavigationData Data { get; }
}

public interface IPageNavigationNode : INavigationNode
{
    PageId PageId { get; }
}

public class NavigationNode<T> : INavigationNode where T : NavigationData
{
    public int Id { get; set; }
    public int? ParentId { get; set; }
    public int Ordinal { get; set; }
    public Guid PublishingAppId { get; set; }
    public NavigationNodeType NodeType { get; set; }
    public string UrlSegment { get; set; }
    public T NodeData { get; set; }
    /// <summary>
    /// The explicit interface member gives out NodeData as the base NavigationData, so code that
    /// holds only INavigationNode can read the data without knowing T.
    /// </summary>
    NavigationData INavigationNode.Data => NodeData;
}

public class PageNavigationNode<T> : NavigationNode<T>, IPageNavigationNode where T : PlainPageNavigationData
{
    /// <summary>
    /// Gives null when NodeData is null, rather than throwing.
    /// </summary>
    public PageId PageId => NodeData?.PageId;
}

/// <summary>
/// This class adds no members and only narrows T to page collection data.
/// </summary>
public class PageCollectionNavigationNode<T> : PageNavigationNode<T> where T : PageCollectionNavigationData
{
}

public class PageTypeNavigationNode<T> : PageNavigationNode<T> where T : PageTypeNavigationData
{
}

/// <summary>
/// Data of a navigation node; the node's type follows from the data's type.
/// </summary>
public class NavigationData
{
    public string Title { get; set; }
}

public class LinkNavigationData : NavigationData
{
    public string Url { get; set; }
}

public class PlainPageNavigationData : NavigationData
{
    public PageId PageId { get; set; }
}

public class PageCollectionNavigationData : PlainPageNavigationData
{
}

public class PageTypeNavigationData : PlainPageNavigationData
{
}

/// <summary>
/// Where a node goes: under Parent (a root of the publishing app when null), before or after a
/// sibling node.
/// </summary>
public class NavigationPosition
{
    public int? Parent { get; set; }
    public int? Before { get; set; }
    public int? After { get; set; }
    public Guid PublishingAppId { get; set; }
}

public class NavigationResult
{
    public INavigationNode Node { get; set; }
    public IList<INavigationNode> Parents { get; set; }
    public IList<INavigationNode> Siblings { get; set; }
    public IList<INavigationNode> Children { get; set; }
}

/// <summary>
/// None is 0, so a result whose ErrorCode was never set reads as no error.
/// </summary>
public enum MoveNavigationNodeErrorCode
{
    None = 0,
    NodeNotFound = 1,
    ParentNotFound = 2,
    MoveUnderItself = 3,
    LinkNodeCannotMove = 4
}

public class MoveNavigationNodeResult
{
    public MoveNavigationNodeErrorCode ErrorCode { get; set; }
    public INavigationNode Node { get; set; }
}

public class MovePageCollectionValidationResult
{
    public bool IsValid { get; set; }
    public IList<string> ConflictingUrlSegments { get; set; }
}

public class MovePageCollectionResult
{
    public bool Success { get; set; }
    public INavigationNode Node { get; set; }
}
