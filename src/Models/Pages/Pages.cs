/*
 * Defines the page model: a stored page with its ids, type, publishing app, variation and url
 * segment, and the PageData of a version, which page collections and page types extend with their
 * own settings. Versions carry a status, and through their interfaces they add checked-out or
 * published details. Creation results, variation pages, visits, comments, likes and batch query
 * results are plain shapes returned by the page calls.
 */
using Calrara.Fx.Models.Language;
using Calrara.Fx.Models.Social;
using Calrara.WebContentManagement.Models.CalraraWCMEnums;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Variations;
using Newtonsoft.Json.Linq;

namespace Calrara.WebContentManagement.Models.Pages;

public enum PageType
{
    Page = 0,
    PageCollection = 1,
    PageType = 2
}

/// <summary>
/// Flags of GetAllPagesAsync's typesToGet; -1 asks for every page.
/// </summary>
[Flags]
public enum PageTypesToGet
{
    /// <summary>
    /// The values are distinct bits, so they combine; for example, Unpublished | Published = 3 asks
    /// for both kinds.
    /// </summary>
    Unpublished = 1,
    Published = 2,
    Hidden = 4
}

public enum VersionStatus
{
    /// <summary>
    /// CheckedOut is 0, so it is the Status of a version object whose status was never set.
    /// </summary>
    CheckedOut = 0,
    CheckedIn = 1,
    Published = 2,
    Retired = 3
}

/// <summary>
/// A page as stored by the service, with the data of its newest version.
/// </summary>
public class Page
{
    public PageId Id { get; set; }
    public PageType PageType { get; set; }
    public PageData PageData { get; set; }
    public PageId ParentPageId { get; set; }
    public Guid PublishingAppId { get; set; }
    public VariationId VariationId { get; set; }
    public PageId OriginalPageId { get; set; }
    public string UrlSegment { get; set; }
    public bool IsPublished { get; set; }
    public string CreatedBy { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
}

/// <summary>
/// Content of a page version; the property bag holds the unique id and block properties.
/// </summary>
public class PageData
{
    /// <summary>
    /// Each value is a JToken, so every property keeps its own JSON shape; the bag and ChannelIds
    /// start empty rather than null.
    /// </summary>
    public Dictionary<string, JToken> PropertyBag { get; set; } = new Dictionary<string, JToken>();
    public Calrara.Fx.Models.Layouts.Layout Layout { get; set; }
    public List<Guid> ChannelIds { get; set; } = new List<Guid>();
}

public class PageCollectionData : PageData
{
    public string Title { get; set; }
    public ActivityPointSettings ActivityPointSettings { get; set; }
    public bool EnableNotificationReset { get; set; }
    public bool EnableActivityTracking { get; set; }
    /// <summary>
    /// This list starts empty, not null.
    /// </summary>
    public List<int> AvailablePageTypes { get; set; } = new List<int>();
    public ChildStructureType ChildStructureType { get; set; }
    /// <summary>
    /// A fresh PageCreationSettings is created here, so its defaults, with ShowUrl true, apply
    /// until it is replaced.
    /// </summary>
    public PageCreationSettings PageCreationSettings { get; set; } = new PageCreationSettings();
}

public class PageTypeData : PageData
{
    public MultilingualString Title { get; set; }
    /// <summary>
    /// This dictionary has no initializer, so it is null until set, unlike the collections of
    /// PageData.
    /// </summary>
    public Dictionary<string, PageTypePropertyInfo> AvailableContentProperties { get; set; }
}

public class PageTypePropertyInfo
{
}

public class ActivityPointSettings
{
    public bool EnableActivityPoints { get; set; }
    /// <summary>
    /// The dictionary starts empty; both its keys and its values are ints.
    /// </summary>
    public Dictionary<int, int> PointsPerActivity { get; set; } = new Dictionary<int, int>();
}

public class PageCreationSettings
{
    public MultilingualString CreationDialogTitle { get; set; }
    public bool AutoPublish { get; set; }
    public bool ShowProperties { get; set; }
    /// <summary>
    /// ShowUrl defaults to true, while AutoPublish and ShowProperties default to false.
    /// </summary>
    public bool ShowUrl { get; set; } = true;
}

public interface IVersionedPageData
{
    int Id { get; set; }
    PageId PageId { get; set; }
    VersionStatus Status { get; set; }
    PageData PageData { get; set; }
    string CreatedBy { get; set; }
    DateTimeOffset CreatedAt { get; set; }
}

public interface ICheckedOutVersionPageData : IVersionedPageData
{
    string CheckedOutBy { get; set; }
}

public interface IPublishedVersionPageData : IVersionedPageData
{
    DateTimeOffset PublishedAt { get; set; }
}

public class VersionedPageData : IVersionedPageData
{
    public int Id { get; set; }
    public PageId PageId { get; set; }
    public VersionStatus Status { get; set; }
    public PageData PageData { get; set; }
    public string CreatedBy { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
}

public class CheckedOutVersionPageData : VersionedPageData, ICheckedOutVersionPageData
{
    public string CheckedOutBy { get; set; }
}

public class PublishedVersionPageData : VersionedPageData, IPublishedVersionPageData
{
    public DateTimeOffset PublishedAt { get; set; }
}

public class VersionInformation
{
    public int VersionId { get; set; }
    public VersionStatus Status { get; set; }
    public string CreatedBy { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
}

public class PageTypeTitle
{
    public PageId PageTypeId { get; set; }
    public MultilingualString Title { get; set; }
}

public class CreatedPageInfo
{
    public PageId PageId { get; set; }
    public int VersionId { get; set; }
}

public class CreatedPageWithNavigationInfo : CreatedPageInfo
{
    public IPageNavigationNode NavigationNode { get; set; }
}

public class VariationPage
{
    public Page Page { get; set; }
    public Variation Variation { get; set; }
}

public class VisitedPage
{
    public PageId PageId { get; set; }
    public string UserIdentity { get; set; }
    public DateTimeOffset VisitedAt { get; set; }
}

/// <summary>
/// A comment on the topic of a page or page collection, with the page it belongs to.
/// </summary>
public class PageComment : Comment
{
    public PageComment()
    {
    }

    /// <summary>
    /// Copies six members of the given comment; PageId stays null and must be set afterwards.
    /// </summary>
    public PageComment(Comment comment)
    {
        Id = comment.Id;
        TopicId = comment.TopicId;
        Content = comment.Content;
        Author = comment.Author;
        CreatedAt = comment.CreatedAt;
        ModifiedAt = comment.ModifiedAt;
    }

    public PageId PageId { get; set; }
}

public class PageLike
{
    public PageId PageId { get; set; }
    public string TopicId { get; set; }
    public string CommentId { get; set; }
    public string Identity { get; set; }
    public bool IsLike { get; set; }
    public DateTimeOffset ModifiedAt { get; set; }
}

public class ArchivePageResult
{
    public PageArchive.PageArchiveInformationReference PageArchiveInformationReference { get; set; }
}

public class MovePageRequest
{
}

public class MovePageResult
{
}

public class ApprovalRequestInfo
{
}

/// <summary>
/// One query of a batch: its filters name page columns once the batch resolves them.
/// </summary>
public class BatchQueryPages : Calrara.Fx.Queries.CalraraQuery
{
}

/// <summary>
/// The pages each query of the batch matched, in the order of the queries.
/// </summary>
public class BatchQueryPagesResult
{
    /// <summary>
    /// Starts empty and holds one inner list per query of the batch.
    /// </summary>
    public IList<IList<Page>> Results { get; set; } = new List<IList<Page>>();
}
