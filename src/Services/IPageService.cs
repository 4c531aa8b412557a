using Calrara.WebContentManagement.Models;
using Calrara.WebContentManagement.Models.Layout;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.PageArchive;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Variations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    using Page = global::Calrara.WebContentManagement.Models.Pages.Page;

    /// <summary>
    /// Service for performing operations related to Page
    /// </summary>
    public interface IPageService
    {
        /// <summary>
        /// Creates a new page based on the provided page data and target variation.
        /// </summary>
        /// <typeparam name="T">The type of the page data, which must inherit from PageData.</typeparam>
        /// <param name="pageData">The data for the new page.</param>
        /// <param name="originalPageId">Unique identifier for the page</param>
        /// <param name="variationId">The variation identifier for the target variation.</param>
        /// <remarks>If variationId is not set, the page is created in the default variation.</remarks>
        /// <returns>The created page information.</returns>
        ValueTask<CreatedPageInfo> CreatePageAsync<T>(T pageData, PageId originalPageId, VariationId variationId) where T : PageData;

        /// <summary>
        /// Creates a new page based on the provided page data and url segment.
        /// </summary>
        /// <typeparam name="T">The type of the page data, which must inherit from PageData.</typeparam>
        /// <param name="pageData">The data for the new page.</param>
        /// <param name="urlSegment">Url segment for the new page</param>
        /// <param name="navNodePosition">Target navigation position for the page</param>
        /// <returns>The created page information.</returns>
        ValueTask<CreatedPageWithNavigationInfo> CreatePageAsync<T>(T pageData, string urlSegment, NavigationPosition navNodePosition) where T : PageData;

        /// <summary>
        /// Archive a page
        /// </summary>
        /// <param name="pageId">Unique id to identify page</param>
        /// <param name="comment">A meaningful comment why page is archived</param>
        /// <returns>The archived page information.</returns>
        ValueTask<ArchivePageResult> ArchivePageAsync(PageId pageId, string comment = "");

        /// <summary>
        /// Validate archive a page
        /// </summary>
        /// <param name="pageId">Unique id to identify page</param>
        /// <returns>Array of ValidationResult that contains the severity and the message</returns>
        ValueTask<ValidationArchivePageResult> ValidateArchivePageAsync(PageId pageId);

        /// <summary>
        /// Switch a page from one to another parent page
        /// </summary>
        /// <param name="fromPageId">The page id you want to move</param>
        /// <param name="toPageId">The target page id you want to move to</param>
        ValueTask SwitchParentPageAsync(PageId fromPageId, PageId toPageId);

        /// <summary>
        /// Restore archived page
        /// </summary>
        /// <param name="pageArchiveInformationReference">PageArchiveInformationReference of the archived page version</param>
        /// <param name="parentPageNavigationNodeId">Navigation node id of the page recycling bin were restore target parent is</param>
        /// <param name="currentPageNavigationNodeUrlSegment">The url segment of the current page navigation node</param>
        ValueTask<RestorePageResult> RestorePageAsync(PageArchiveInformationReference pageArchiveInformationReference, int? parentPageNavigationNodeId, string currentPageNavigationNodeUrlSegment);

        /// <summary>
        /// This will fetch the main pages one
        /// </summary>
        /// <param name="typesToGet">Fetch only certain types based on operator [GetPageIdentifierOperator]; 0 = None, 1 = Unpublished, 2 = Published, Expired, Archived, 4 = Hidden, -1 = All</param>
        /// <remarks>Use bitwise operator to combine queries</remarks>
        /// <returns>The loaded page variations</returns>
        ValueTask<IList<Page>> GetAllPagesAsync(int typesToGet = -1);

        /// <summary>
        /// Get the in the publishing apps used page types by their title
        /// </summary>
        /// <param name="publishingAppIds">Unique identifier for the publishing apps</param>
        /// <param name="all">Should the authorization check be disabled</param>
        /// <param name="tenantScope">Should tenant scope be used</param>
        /// <returns>The title of page types</returns>
        ValueTask<IList<PageTypeTitle>> GetPageTypesTitleInAppAsync(Guid[] publishingAppIds, bool all = false, bool tenantScope = false);

        /// <summary>
        /// Get page type titles
        /// </summary>
        /// <param name="pageTypeIds">Unique identifiers for page types</param>
        ValueTask<IList<PageTypeTitle>> GetPageTypeTitlesAsync(int[] pageTypeIds);

        /// <summary>
        /// Load a page from the version
        /// </summary>
        /// <param name="version">The loaded page based on the version</param>
        ValueTask<Page> GetPageAsync(IVersionedPageData version);

        /// <summary>
        /// Load a page from the pageId
        /// </summary>
        /// <param name="pageId">Unique id to identify page</param>
        /// <returns>The loaded page based on pageId</returns>
        ValueTask<Page> GetPageAsync(PageId pageId);

        /// <summary>
        /// Copy a page
        /// </summary>
        /// <param name="pageId">Unique id to identify page</param>
        /// <param name="targetParentPageId">Unqiue id for the page to copy as child page</param>
        /// <returns>The information about the new page</returns>
        ValueTask<CreatedPageWithNavigationInfo> CopyPageAsync(PageId pageId, PageId targetParentPageId = null);

        /// <summary>
        /// Loads a collections of pages from the pageId
        /// </summary>
        /// <param name="pageIds">Unique ids to identify pages</param>
        /// <returns>A dictionary of pages from the pageIds if exists. If they don't exist they should not be included in the dictionary</returns>
        ValueTask<Dictionary<PageId, Page>> GetPagesAsync(params PageId[] pageIds);

        /// <summary>
        /// Removes pages from cache from the pageIds
        /// </summary>
        /// <param name="pageIds">Unique ids to identify pages</param>
        ValueTask ClearPagesCacheAsync(params PageId[] pageIds);

        /// <summary>
        /// Returns the Version information for all versions of a versioned page
        /// </summary>
        /// <param name="pageId">The identifier for the versioned page</param>
        /// <returns>Lists of version information for all page versions</returns>
        ValueTask<IList<VersionInformation>> GetVersionInformationAsync(PageId pageId);

        /// <summary>
        /// Get a versioned page version by its version identifier
        /// </summary>
        /// <param name="versionId">A page version identifier</param>
        /// <returns>The loaded page version data</returns>
        ValueTask<IVersionedPageData> GetVersionAsync(int versionId);

        /// <summary>
        /// Check out a new version of the versioned page
        /// </summary>
        /// <param name="pageId">The versioned page id</param>
        /// <returns>The newly created checked out version of the page</returns>
        ValueTask<ICheckedOutVersionPageData> CheckOutAsync(PageId pageId);

        /// <summary>
        /// Undo check out a new version of the versioned page
        /// </summary>
        /// <param name="versionToUndo">A checked out version of the page that you want to undo</param>
        /// <returns>The newly created checked out version of the page. If checking out a version with the only version of the page, null is returned. In this case the page is fully removed.</returns>
        ValueTask<IVersionedPageData> UndoCheckOutAsync(ICheckedOutVersionPageData versionToUndo);

        /// <summary>
        /// Save a checked out version of a page. If the version has not been checked out before checking it out happens automatically.
        /// </summary>
        /// <param name="versionToSaveSateFor">The checked out version to save the state for</param>
        /// <returns>The same version as provided, just checked out if not already checked out</returns>
        ValueTask<ICheckedOutVersionPageData> SaveSateAsync(ICheckedOutVersionPageData versionToSaveSateFor);

        /// <summary>
        /// Load the checked out version of a versioned page.
        /// </summary>
        /// <param name="pageId">The versioned page id</param>
        /// <returns>The checked out version of the versioned page</returns>
        ValueTask<ICheckedOutVersionPageData> GetCheckedOutVersionAsync(PageId pageId);

        /// <summary>
        /// Load the published version of a versioned page. Will throw if page has no published version.
        /// </summary>
        /// <param name="pageId">The versioned page id</param>
        /// <returns>The published version of the versioned page</returns>
        ValueTask<IPublishedVersionPageData> GetPublishedVersionAsync(PageId pageId);

        /// <summary>
        /// Check in a checked out version of a page.
        /// </summary>
        /// <param name="versionToCheckIn">The checked out version to save the state for</param>
        /// <returns>The newly created version of the versioned page.</returns>
        ValueTask<IVersionedPageData> CheckInAsync(ICheckedOutVersionPageData versionToCheckIn);

        /// <summary>
        /// Take over checkout for checkedout versioned page of another user.
        /// </summary>
        /// <param name="versionToCheckIn">The checked out version to save the state for</param>
        /// <returns>The newly created version of the versioned page.</returns>
        ValueTask<ICheckedOutVersionPageData> TakeOverCheckoutAsync(ICheckedOutVersionPageData versionToCheckIn);

        /// <summary>
        /// Publish a versioned page. Versioned pages without navigation nodes and status published are not expired.
        /// </summary>
        /// <param name="versionToPublish">The version of the versioned page to publish</param>
        /// <remarks>Note that the input version is not reloaded and thus potential changed are not considered</remarks>
        /// <returns>The newly created published version of the versioned page, if any, and the expired version of the versioned page. Both can be null depending on the result.</returns>
        ValueTask<IPublishedVersionPageData> PublishAsync(IVersionedPageData versionToPublish);

        /// <summary>
        /// Un-publish all versioned page from its published version. Versioned pages without navigation nodes are not archived.
        /// </summary>
        /// <param name="publishedVersionToUnpublish">The published version to un-publish</param>
        /// <remarks>Note that the input version is not reloaded and thus potential changed are not considered</remarks>
        /// <returns>The newly created archived version of the versioned page, if any</returns>
        ValueTask<IVersionedPageData> UnPublishAllAsync(IPublishedVersionPageData publishedVersionToUnpublish);

        /// <summary>
        /// Revert a page version, checkout from a specific checked out or published version. 
        /// </summary>
        /// <param name="versionToRevertTo">The version of the versioned page to revert to, checkout from any version if checked out </param>
        /// <returns>The reverted version of the versioned page</returns>
        ValueTask<IVersionedPageData> RevertAsync(IVersionedPageData versionToRevertTo);

        /// <summary>
        /// Load variations for a page. These are the variations of a page child page. Use .Where to filter based on included variations for a page
        /// </summary>
        /// <param name="page">The page to get the variations for</param>
        /// <returns>The loaded variation pages for a page including the default variation</returns>
        ValueTask<IList<VariationPage>> GetVariations(Page page);

        /// <summary>
        /// Load a page from a nav node, the current variation is used
        /// </summary>
        /// <param name="pageNavigationNode">The page navigation node to get the page from</param>
        /// <param name="targetVariationId">The variation to look for the page in. Fallback is set per default to context</param>
        Page GetCurrentPage(IPageNavigationNode pageNavigationNode, VariationId targetVariationId = null);

        /// <summary>
        /// Get qualified visited pages.
        /// </summary>
        /// <param name="pageIds">The identifier for the page</param>
        /// <returns>Qualified visited pages by the current signed in user</returns>
        ValueTask<List<VisitedPage>> GetVisitedPages(params PageId[] pageIds);

        /// <summary>
        /// Get qualified visited pages.
        /// </summary>
        /// <param name="userIdentity">User identity</param>
        /// <param name="pageIds">The identifier for the page</param>
        /// <returns>Qualified visited pages</returns>
        ValueTask<List<VisitedPage>> GetVisitedPages(Calrara.Fx.Models.Identities.UserIdentity userIdentity, params PageId[] pageIds);

        /// <summary>
        /// Get qualified visited pages.
        /// </summary>
        /// <param name="pageIds">The identifier for the page</param>
        /// <returns>Qualified visited pages by the user</returns>
        ValueTask<List<VisitedPage>> GetVisitedPagesWithUserContext(params PageId[] pageIds);

        /// <summary>
        /// Add the page to the recent page history
        /// </summary>
        /// <param name="userIdentity">User identity</param>
        /// <param name="pageIds">Unique identifier for pages</param>
        /// <returns>Qualified visited pages</returns>
        public ValueTask<List<VisitedPage>> AddVisitedPages(Calrara.Fx.Models.Identities.UserIdentity userIdentity, params PageId[] pageIds);

        /// <summary>
        /// Add the page to the recent page history
        /// </summary>
        /// <param name="pageIds">The identifier for the page</param>
        /// <returns>Qualified visited pages</returns>
        ValueTask<List<VisitedPage>> AddVisitedPages(params PageId[] pageIds);

        /// <summary>
        /// Get page accesses identities by page ids.
        /// </summary>
        /// <param name="pageIds">The identifier for the page</param>
        /// <returns>Page accesses grouped by page id. </returns>
        ValueTask<Dictionary<int, IList<string>>> GetPageAccessIdentitiesByPageIdsAsync(List<int> pageIds);

        /// <summary>
        /// Merge two page version layouts into one
        /// </summary>
        /// <param name="target">PageVersionLayout to merge sections and elements into</param>
        /// <param name="source">source version to merge into target</param>
        /// <returns>Merged page version layout</returns>
        ValueTask<MergedPageVersionLayout> MergeVersionLayoutsAsync(
            IVersionedPageData target,
            IVersionedPageData source
        );
    }
}
