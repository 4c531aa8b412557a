// Stand-in for the WCM web service: page versions, copies, variation pages, archive and visits.
using Calrara.Fx.Http.Common;
using Calrara.Fx.Models.Layouts;
using Calrara.WebContentManagement.Models.Layout;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.PageArchive;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using Calrara.WebContentManagement.Models.Variations;
using Newtonsoft.Json;

namespace Calrara.WcmService;

public partial class Store
{
    /// <summary>
    /// What archiving took out of the navigation, by reference id: the page's nodes with their
    /// subtrees, the page's own node first.
    /// </summary>
    public Dictionary<int, (PageArchiveInformationReference Reference, List<INavigationNode> Nodes)> Archives { get; } = new Dictionary<int, (PageArchiveInformationReference, List<INavigationNode>)>();

    /// <summary>
    /// A deep copy, written and read with the shared JSON settings.
    /// </summary>
    public static T CopyOf<T>(T value)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, typeof(T), CalraraJson.SerializerSettings), CalraraJson.SerializerSettings);
    }

    /// <summary>
    /// The page's first navigation node; refused for a page that has none.
    /// </summary>
    public IPageNavigationNode MainNodeOf(PageId pageId)
    {
        return NodesOf(GetPage(pageId).Id).OrderBy(n => n.Id).FirstOrDefault() ?? throw new RefusedException(409, $"Page {pageId} has no navigation node.");
    }

    /// <summary>
    /// A copy of the page with the latest data under the target parent page, or beside the page
    /// when none, at the first of its url segment, segment-2, segment-3... that is free there.
    /// </summary>
    public CreatedPageWithNavigationInfo CopyPage(PageId pageId, PageId targetParentPageId, string caller)
    {
        var page = GetPage(pageId);
        var node = MainNodeOf(pageId);
        var position = targetParentPageId != null ? new NavigationPosition() { Parent = MainNodeOf(targetParentPageId).Id } : new NavigationPosition() { After = node.Id };
        var siblings = ChildrenOf(position.Parent ?? node.ParentId, node.PublishingAppId);
        var segment = node.UrlSegment;
        for (var n = 2; siblings.Any(s => string.Equals(s.UrlSegment, segment, StringComparison.OrdinalIgnoreCase)); n++)
        {
            segment = $"{node.UrlSegment}-{n}";
        }
        return CreatePage(CopyOf(page.PageData), segment, position, page.VariationId, caller);
    }

    /// <summary>
    /// The page of the original page in the variation (the request's when the body names none),
    /// with no navigation node of its own; refused when the original already has a page there.
    /// </summary>
    public CreatedPageInfo CreateVariationPage(VariationPageCreationRequest request, VariationId requestVariationId, string caller)
    {
        var original = GetPage(request?.OriginalPageId);
        var originalId = original.OriginalPageId ?? original.Id;
        var variationId = request.VariationId ?? requestVariationId;
        if (Pages.Values.Any(p => (originalId.Equals(p.Id) || originalId.Equals(p.OriginalPageId)) && Equals(p.VariationId, variationId)))
        {
            throw new RefusedException(409, $"Page {originalId} already has a page in variation {variationId?.ToString() ?? "default"}.");
        }
        var data = request.PageData ?? CopyOf(original.PageData);
        var page = new Page()
        {
            Id = (PageId)NextId(),
            PageType = original.PageType,
            ParentPageId = original.ParentPageId,
            PublishingAppId = original.PublishingAppId,
            VariationId = variationId,
            OriginalPageId = originalId,
            UrlSegment = original.UrlSegment,
            CreatedBy = caller,
            CreatedAt = DateTimeOffset.UtcNow
        };
        Pages[page.Id] = page;
        return new CreatedPageInfo() { PageId = page.Id, VersionId = AddVersion(page, data, VersionStatus.CheckedIn, caller).Id };
    }

    /// <summary>
    /// The pages of the variation of the kinds typesToGet names (PageTypesToGet flags, -1 or less
    /// for all). A page out of the page tree (archived: neither it nor its original has a node)
    /// counts as Hidden only; any other as Published or Unpublished.
    /// </summary>
    public List<Page> AllPages(int typesToGet, VariationId variationId)
    {
        return Pages.Values.Where(p => Equals(p.VariationId, variationId)).Where(p =>
        {
            var kind = !NodesOf(p.OriginalPageId ?? p.Id).Any() ? PageTypesToGet.Hidden : p.IsPublished ? PageTypesToGet.Published : PageTypesToGet.Unpublished;
            return typesToGet <= -1 || (typesToGet & (int)kind) != 0;
        }).OrderBy(p => p.Id.Value).ToList();
    }

    public static List<PageTypeTitle> PageTypeTitles(IEnumerable<Page> pageTypes)
    {
        return pageTypes.OrderBy(p => p.Id.Value).Select(p => new PageTypeTitle() { PageTypeId = p.Id, Title = (p.PageData as PageTypeData)?.Title }).ToList();
    }

    /// <summary>
    /// The stored version with that id; refused when it is not in the status.
    /// </summary>
    public IVersionedPageData VersionIn(int versionId, VersionStatus status)
    {
        var version = GetVersion(versionId);
        return version.Status == status ? version : throw new RefusedException(409, $"Version {versionId} is {version.Status}, not {status}.");
    }

    public IVersionedPageData CheckedOutOf(PageId pageId) => VersionsOf(pageId).FirstOrDefault(v => v.Status == VersionStatus.CheckedOut);

    /// <summary>
    /// The version under the same id in the status, as the class matching it; a checked-out one is
    /// checked out by the caller.
    /// </summary>
    public IVersionedPageData Restate(IVersionedPageData version, VersionStatus status, string caller, PageData data = null)
    {
        IVersionedPageData restated = status switch
        {
            VersionStatus.CheckedOut => new CheckedOutVersionPageData() { CheckedOutBy = caller },
            VersionStatus.Published => new PublishedVersionPageData() { PublishedAt = DateTimeOffset.UtcNow },
            _ => new VersionedPageData()
        };
        restated.Id = version.Id;
        restated.PageId = version.PageId;
        restated.Status = status;
        restated.PageData = data ?? version.PageData;
        restated.CreatedBy = version.CreatedBy;
        restated.CreatedAt = version.CreatedAt;
        Versions[version.Id] = restated;
        RefreshPageState(GetPage(version.PageId));
        return restated;
    }

    /// <summary>
    /// Keeps the page's data that of its newest version, and IsPublished true exactly while one of
    /// its versions is published.
    /// </summary>
    public void RefreshPageState(Page page)
    {
        var versions = VersionsOf(page.Id).ToList();
        page.PageData = versions.LastOrDefault()?.PageData ?? page.PageData;
        page.IsPublished = versions.Any(v => v.Status == VersionStatus.Published);
    }

    /// <summary>
    /// A new checked-out version holding a copy of the page's latest data; refused while the page
    /// has a checked-out version.
    /// </summary>
    public ICheckedOutVersionPageData CheckOut(PageId pageId, string caller)
    {
        var page = GetPage(pageId);
        if (CheckedOutOf(pageId) is ICheckedOutVersionPageData checkedOut)
        {
            throw new RefusedException(409, $"Page {pageId} is already checked out in version {checkedOut.Id} by {checkedOut.CheckedOutBy}.");
        }
        return (ICheckedOutVersionPageData)AddVersion(page, CopyOf(page.PageData), VersionStatus.CheckedOut, caller);
    }

    /// <summary>
    /// Stores the data in the page's checked-out version, checking the page out first when it has
    /// none; refused when another version is checked out.
    /// </summary>
    public ICheckedOutVersionPageData SaveState(ICheckedOutVersionPageData state, string caller)
    {
        var page = GetPage(state?.PageId);
        var checkedOut = CheckedOutOf(page.Id);
        if (checkedOut != null && checkedOut.Id != state.Id)
        {
            throw new RefusedException(409, $"Page {page.Id} is checked out in version {checkedOut.Id}, not {state.Id}.");
        }
        checkedOut ??= CheckOut(page.Id, caller);
        checkedOut.PageData = state.PageData ?? checkedOut.PageData;
        RefreshPageState(page);
        return (ICheckedOutVersionPageData)checkedOut;
    }

    /// <summary>
    /// Drops the checked-out version and gives the newest remaining one; when there is none the
    /// page and its nodes are removed and null is given.
    /// </summary>
    public IVersionedPageData UndoCheckOut(int versionId)
    {
        var page = GetPage(VersionIn(versionId, VersionStatus.CheckedOut).PageId);
        Versions.Remove(versionId);
        var newest = VersionsOf(page.Id).LastOrDefault();
        if (newest == null)
        {
            Pages.Remove(page.Id);
            NodesOf(page.Id).ToList().ForEach(n => Nodes.Remove(n.Id));
            return null;
        }
        RefreshPageState(page);
        return newest;
    }

    /// <summary>
    /// Publishes the checked-in version and retires the one published before.
    /// </summary>
    public IPublishedVersionPageData Publish(int versionId, string caller)
    {
        var version = VersionIn(versionId, VersionStatus.CheckedIn);
        RetirePublished(version.PageId, caller);
        return (IPublishedVersionPageData)Restate(version, VersionStatus.Published, caller);
    }

    /// <summary>
    /// A copy of the version, published in place of the one published before; refused for a
    /// checked-out version.
    /// </summary>
    public IVersionedPageData Revert(int versionId, string caller)
    {
        var version = GetVersion(versionId);
        if (version.Status == VersionStatus.CheckedOut)
        {
            throw new RefusedException(409, $"Version {versionId} is checked out and cannot be reverted to.");
        }
        RetirePublished(version.PageId, caller);
        var page = GetPage(version.PageId);
        var copy = AddVersion(page, CopyOf(version.PageData), VersionStatus.Published, caller);
        RefreshPageState(page);
        return copy;
    }

    private void RetirePublished(PageId pageId, string caller)
    {
        foreach (var published in VersionsOf(pageId).Where(v => v.Status == VersionStatus.Published).ToList())
        {
            Restate(published, VersionStatus.Retired, caller);
        }
    }

    /// <summary>
    /// The page as it was in the version: the page with the version's data.
    /// </summary>
    public Page PageOfVersion(int versionId)
    {
        var version = GetVersion(versionId);
        var page = CopyOf(GetPage(version.PageId));
        page.PageData = version.PageData;
        return page;
    }

    /// <summary>
    /// The version's layout with the Data members of the parent layout version's layout that it
    /// lacks added; its own Definition and members are kept as they are.
    /// </summary>
    public MergedPageVersionLayout MergeLayouts(int versionId, int? parentLayoutVersionId)
    {
        var layout = CopyOf(GetVersion(versionId).PageData?.Layout) ?? new Layout();
        var parent = parentLayoutVersionId != null ? GetVersion(parentLayoutVersionId.Value).PageData?.Layout : null;
        foreach (var member in parent?.Data ?? new Dictionary<string, Newtonsoft.Json.Linq.JToken>())
        {
            layout.Data.TryAdd(member.Key, member.Value.DeepClone());
        }
        return new MergedPageVersionLayout() { VersionId = versionId, Layout = layout };
    }

    /// <summary>
    /// What archiving the page would affect: an error when it is a page type that a page collection
    /// offers (archiving is then refused), a warning for each child page archived with it, and a
    /// note when it has a published version.
    /// </summary>
    public ValidationArchivePageResult ValidateArchive(PageId pageId)
    {
        var page = GetPage(pageId);
        var results = new List<ArchiveValidationResult>();
        if (page.PageType == PageType.PageType && Pages.Values.Any(p => p.PageData is PageCollectionData collection && collection.AvailablePageTypes.Contains(page.Id.Value)))
        {
            results.Add(new ArchiveValidationResult() { Severity = ValidationSeverity.Error, PageId = page.Id, Message = $"Page type {page.Id} is offered by a page collection." });
        }
        if (page.IsPublished)
        {
            results.Add(new ArchiveValidationResult() { Severity = ValidationSeverity.Information, PageId = page.Id, Message = $"Page {page.Id} has a published version." });
        }
        var children = NodesOf(page.Id).SelectMany(Subtree).OfType<IPageNavigationNode>().Select(n => n.PageId).Where(id => !page.Id.Equals(id)).Distinct();
        results.AddRange(children.Select(id => new ArchiveValidationResult() { Severity = ValidationSeverity.Warning, PageId = id, Message = $"Child page {id} is archived with page {page.Id}." }));
        return new ValidationArchivePageResult() { ValidationResults = results };
    }

    /// <summary>
    /// Takes the page's nodes with their subtrees out of the navigation and keeps them with the
    /// comment under a new reference, which restore takes.
    /// </summary>
    public ArchivePageResult Archive(PageId pageId, string comment)
    {
        var error = ValidateArchive(pageId).ValidationResults.FirstOrDefault(r => r.Severity == ValidationSeverity.Error);
        if (error != null)
        {
            throw new RefusedException(409, error.Message);
        }
        var roots = NodesOf(pageId).OrderBy(n => n.Id).ToList<INavigationNode>();
        if (roots.Count == 0)
        {
            throw new RefusedException(409, $"Page {pageId} is not in the navigation.");
        }
        var nodes = roots.SelectMany(Subtree).Distinct().ToList();
        nodes.ForEach(n => Nodes.Remove(n.Id));
        roots.ForEach(n => Renumber(n.ParentId, n.PublishingAppId));
        var reference = new PageArchiveInformationReference() { Id = NextId(), PageId = pageId, Comment = comment };
        Archives[reference.Id] = (reference, nodes);
        return new ArchivePageResult() { PageArchiveInformationReference = reference };
    }

    /// <summary>
    /// Puts the archived page's first node and its subtree back under the parent node (its old
    /// parent when none) at the url segment (its old one when none); refused when that segment is
    /// taken.
    /// </summary>
    public RestorePageResult Restore(RestorePageMessage message)
    {
        if (!Archives.TryGetValue(message?.PageArchiveInformationReference?.Id ?? 0, out var archive))
        {
            throw new RefusedException(404, $"Archive reference {message?.PageArchiveInformationReference?.Id} does not exist.");
        }
        var node = archive.Nodes[0];
        var segment = node.UrlSegment;
        node.UrlSegment = message.CurrentPageNavigationNodeUrlSegment ?? segment;
        try
        {
            Place(node, new NavigationPosition() { Parent = message.ParentPageNavigationNodeId ?? node.ParentId, PublishingAppId = node.PublishingAppId });
        }
        catch (RefusedException)
        {
            node.UrlSegment = segment;
            throw;
        }
        Nodes[node.Id] = node;
        var restored = new HashSet<int>() { node.Id };
        foreach (var child in archive.Nodes.Skip(1).Where(n => restored.Contains(n.ParentId ?? 0)))
        {
            restored.Add(child.Id);
            Nodes[child.Id] = child;
        }
        Relink(node);
        Archives.Remove(archive.Reference.Id);
        return new RestorePageResult() { PageId = archive.Reference.PageId, NavigationNodeId = node.Id };
    }

    /// <summary>
    /// Moves the page's node under the node of the other page.
    /// </summary>
    public void SwitchParentPage(PageId fromPageId, PageId toPageId)
    {
        var moved = Move(MainNodeOf(fromPageId).Id, new NavigationPosition() { Parent = MainNodeOf(toPageId).Id });
        if (moved.ErrorCode != MoveNavigationNodeErrorCode.None)
        {
            throw new RefusedException(409, $"Page {fromPageId} cannot move under page {toPageId}: {moved.ErrorCode}.");
        }
    }

    /// <summary>
    /// Adds the pages to the user's visited pages (a page visited again comes first again) and gives
    /// them all.
    /// </summary>
    public List<VisitedPage> AddVisits(string user, PageId[] pageIds)
    {
        var pages = (pageIds ?? Array.Empty<PageId>()).Select(id => GetPage(id).Id).ToList();
        var visited = VisitedPages.TryGetValue(user, out var list) ? list : VisitedPages[user] = new List<VisitedPage>();
        foreach (var pageId in pages)
        {
            visited.RemoveAll(v => pageId.Equals(v.PageId));
            visited.Insert(0, new VisitedPage() { PageId = pageId, UserIdentity = user, VisitedAt = DateTimeOffset.UtcNow });
        }
        return VisitsOf(user, null);
    }

    /// <summary>
    /// The user's visited pages, newest first; only those of pageIds when any are given.
    /// </summary>
    public List<VisitedPage> VisitsOf(string user, PageId[] pageIds)
    {
        return (user != null && VisitedPages.TryGetValue(user, out var list) ? list : new List<VisitedPage>())
            .Where(v => pageIds == null || pageIds.Length == 0 || pageIds.Contains(v.PageId))
            .OrderByDescending(v => v.VisitedAt).ToList();
    }

    /// <summary>
    /// Per page id, the identities with access to the page: its creator and those of its ancestor
    /// pages.
    /// </summary>
    public Dictionary<int, List<string>> AccessIdentities(List<int> pageIds)
    {
        return (pageIds ?? new List<int>()).Distinct().ToDictionary(id => id, id =>
        {
            var identities = new List<string>();
            for (var page = GetPage((PageId)id); page != null; page = page.ParentPageId != null ? GetPage(page.ParentPageId) : null)
            {
                identities.Add(page.CreatedBy);
            }
            return identities.Distinct().ToList();
        });
    }
}
