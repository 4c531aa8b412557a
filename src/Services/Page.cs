using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.Layout;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Navigation.HttpContractModels;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using NavigationPage = Calrara.WebContentManagement.Models.Pages.Page;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        /// <summary>
        /// This groups the page contract, covering creation, versioning, check-out and publishing,
        /// with its routes.
        /// </summary>
        public class Page
        {
            /// <summary>
            /// The contract for pages. Versions follow a check-out, check-in, publish cycle, and
            /// PublishAsync fails unless the version given to it is checked in.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Creates a new page, with default values. The page is also put as a node in the tree structure of the navigation. 
                /// If any problem occurs during the create, nothing is created. If the information in pageCreationInfo is null, 
                /// or lacks expected information a failure status is returned from the method. If the creator is not an 
                /// author at the navigation level the page is put, the creation fails. 
                /// </summary>
                /// <param name="pageCreationInfo">Information about the page that should be created</param>
                /// <returns>
                /// CreatedPageWithNavigationInfo with the Page created(or not if not permitted) and the created Node in the 
                /// page hierarchy tree
                /// </returns>
                ValueTask<ApiResponse<CreatedPageWithNavigationInfo>> CreatePage(PageWithNavigationCreationRequest pageCreationInfo);

                /// <summary>
                /// Creates a new language variation page, with default values. The page is also put as a node in the tree structure of the navigation. 
                /// If any problem occurs during the create, nothing is created. If the information in pageCreationInfo is null, 
                /// or lacks expected information a failure status is returned from the method. If the creator is not an 
                /// author at the navigation level the page is put, the creation fails. 
                /// </summary>
                /// <param name="pageCreationInfo">Information about the page that should be created</param>
                /// <returns>
                /// Information about the created page and its underlying language variation page  
                /// </returns>
                ValueTask<ApiResponse<CreatedPageInfo>> CreatePage(VariationPageCreationRequest pageCreationInfo);

                /// <summary>
                /// Gets the page instance from the Page. The page is fetched from the SP List Pages using PageId as the SP ListId. 
                /// If NavigationNode id is included in pageId, also gets some information that is connected to 
                /// the node in the navigation structure.
                /// </summary>
                /// <param name="pageId">The typed Id of the page wanted</param>
                /// <returns>
                /// The page wrapped as a navigationpage(or missing info failure status message)
                /// </returns>
                ValueTask<ApiResponse<NavigationPage>> GetPage(PageId pageId);

                /// <summary>
                /// Gets all the page instances. The pages are fetched from the SP List Pages, and filtered by the pageTypes parameter.
                /// </summary>
                /// <param name="typesToGet">The wanted types of pages to get from the eco system</param>
                /// <returns>
                /// A list with all the wanted pages
                /// </returns>
                ValueTask<ApiResponse<IList<NavigationPage>>> GetAllPagesAsync(int typesToGet = -1);

                /// <summary>
                /// Gets page instances from the Private IDs of the pages. The pages are fetched from the SP List Pages.
                /// </summary>
                /// <param name="pageIds">The typed Ids of the pages wanted</param>
                /// <returns>
                /// The pages wrapped in a dictionary where the key is the pageId and the value is the page
                /// </returns>
                ValueTask<ApiResponse<Dictionary<PageId, NavigationPage>>> GetPagesAsync(PageId[] pageIds);

                /// <summary>
                /// Gets the page where the the version is the same as the parameter.
                /// </summary>
                /// <param name="version">The version of the page that we are interested in. 
                /// Only the <see cref="IVersionedPageData.PageId" /> and <see cref="IVersionedPageData.VersionId" /> 
                /// is used to get the page</param>
                /// <returns>The specific page version</returns>
                ValueTask<ApiResponse<NavigationPage>> GetPageAsync(IVersionedPageData version);

                /// <summary>
                /// Archives the page that is sent as input.
                /// </summary>
                /// <param name="pageId">The page to put as archived</param>
                /// <param name="comment">The comment to save together with the archived page</param>
                /// <returns>If success or not</returns>
                ValueTask<ApiResponse<ArchivePageResult>> ArchivePageAsync(PageId pageId, string comment="");

                /// <summary>
                /// Gets all the pages that are used during this version. This is done by querying the SP Version List for all versions
                /// that have the page with page id equal to pageId
                /// </summary>
                /// <param name="pageId">The page to get the versions for</param>
                /// <returns>
                /// A list with version information for all ids sorted in descending order by the modified date
                /// </returns>
                ValueTask<ApiResponse<IList<VersionInformation>>> GetVersionInformationAsync(PageId pageId);

                /// <summary>
                /// Gets the version with the VersionId given as param. The version is fetched from the SP Version List, 
                /// by getting the item there with the ID corresponding to the VersionId
                /// </summary>
                /// <param name="versionId">The id of the version to get</param>
                /// <returns>The version instance</returns>
                ValueTask<ApiResponse<IVersionedPageData>> GetVersionAsync(int versionId);

                /// <summary>
                /// Checks out the latest version of the pageId that is sent as input. Also returns the status of 
                /// the method, to use if something went wrong in the checkout process
                /// </summary>
                /// <param name="pageId">The page to check out</param>
                /// <returns>The checked out page version and status, or null on failure</returns>
                ValueTask<ApiResponse<ICheckedOutVersionPageData>> CheckOutAsync(PageId pageId);

                /// <summary>
                /// Undo check out a version of a page that has been checked out
                /// </summary>
                /// <param name="versionToUndo">The version that has been checked out</param>
                /// <returns>The version after undo checked out, or null on failure</returns>
                ValueTask<ApiResponse<IVersionedPageData>> UndoCheckOutAsync(ICheckedOutVersionPageData versionToUndo);

                /// <summary>
                /// Takes the check out of a version of a page that has been checked out
                /// </summary>
                /// <param name="versionToTakeOver">The version that has been checked out</param>
                /// <returns>The version after check out has been taken, or null on failure</returns>
                ValueTask<ApiResponse<ICheckedOutVersionPageData>> TakeOverCheckoutAsync(ICheckedOutVersionPageData versionToTakeOver);

                /// <summary>
                /// Checks in a version of a page that has been checked out
                /// </summary>
                /// <param name="versionToCheckIn">The version that has been checked out</param>
                /// <returns>The version after check in, or null on failure</returns>
                ValueTask<ApiResponse<IVersionedPageData>> CheckInAsync(ICheckedOutVersionPageData versionToCheckIn);

                /// <summary>
                /// Publishes a version of a page that is checked in. If the version in the parameter is not in the 
                /// <see cref="VersionStatus.CheckedIn"/> state, the result will be <see cref="PublishResult.Failed"/>.
                /// If any problem occurs during the publish, nothing is done and the result is 
                /// <see cref="PublishResult.Failed"/>. The complete publish can return the following statuses
                /// The model does not contain any data that is needed for the publish <see cref="PublishResult.MissingInfo"/>.
                /// The user is not permitted to publish the page <see cref="PublishResult.NoCheckOutPermission"/>.
                /// The user is not an author for a page and could still not publish the page
                ///     <see cref="PublishResult.NotAuthor"/>.
                /// The user is not a an approver for the page and could therefore not publish <see cref="PublishResult.NotApprover"/>.
                /// Something went wrong and no page is published <see cref="PublishResult.Failed"/>.
                /// Parameters in the model do not fulfill the validation criteria for a page. <see cref="PublishResult.ValidationFailed"/>.
                /// <see cref="PublishResult.Success"/>. The publish has resulted in a version that is 
                /// published. Some rules are followed during a publish <br/>
                /// The page id is added as the Private Id of the page in the returned data. If this id is already put on another page, 
                /// this page is put as archived. <br/>
                /// The SiteId is added as the PublishingSite of the returned data. If the returned data is also checked in, the PublishingSite is
                /// inherited. If the content comes in a subpath, the remaining path after the last '/' or rootpage chars is also put as the URL of 
                /// the returned data. <br/>
                /// If any of the versions is permanent, the new version gets permanent to. <br/>
                /// If a page with a newer version than the version to checkin is replaced, then that version is replaced and the new version 
                /// is added as an application version to the <see cref="IVersionedPageData.From"/> property of the returned version. <br/>
                /// </summary>
                /// <param name="versionToPublish">The page version to publish</param>
                /// <returns>The published version and the result of the publish</returns>
                ValueTask<ApiResponse<IPublishedVersionPageData>> PublishAsync(IVersionedPageData versionToPublish);

                /// <summary>
                /// This method undo the published version
                /// </summary>
                /// <param name="publishedVersionToUnpublish">The version to unpublished</param>
                /// <returns></returns>
                ValueTask<ApiResponse<IVersionedPageData>> UnPublishAllAsync(IPublishedVersionPageData publishedVersionToUnpublish);

                /// <summary>
                /// Reverts to an old page version. If the version in the parameter is not in the correct state, no revert 
                /// is done. The revert is only done if all versions up to the versionToRevertTo is published. A copy 
                /// of the version in the parameter is also created, checked out and published. The reason 
                /// CheckInComment will be automatically filled with a text containing version to revert to version number.
                /// </summary>
                /// <param name="versionToRevertTo">The version to revert to</param>
                /// <returns>If success or not, the version created to be a copy of the version in the parameter</returns>
                ValueTask<ApiResponse<IVersionedPageData>> RevertAsync(IVersionedPageData versionToRevertTo);

                /// <summary>
                /// Gets the checked out version of a page. If there are not any checkout version with the id 
                /// the response of method will be null 
                /// </summary>
                /// <param name="pageId">The typed page id to get the version for</param>
                /// <returns>The wanted checked out version or null</returns>
                ValueTask<ApiResponse<ICheckedOutVersionPageData>> GetCheckedOutVersionAsync(PageId pageId);

                /// <summary>
                /// Gets the published version on the page, if one has been published. If the page has never been published
                /// the response of method will be null 
                /// </summary>
                /// <param name="pageId">The typed page id to get the version for</param>
                /// <returns>The published version on the page or null</returns>
                ValueTask<ApiResponse<IPublishedVersionPageData>> GetPublishedVersionAsync(PageId pageId);

                /// <summary>
                /// A method to do save state of a checked out version. When this method is used prune on the 
                /// checked out version is not done. The page data in is also validated before it is saved
                /// </summary>
                /// <param name="versionToSaveSateFor">The data that should be updated, all other information about 
                /// the version will be collected from the version</param>
                /// <returns>If success in doing the save state or not</returns>
                ValueTask<ApiResponse<ICheckedOutVersionPageData>> SaveSateAsync(ICheckedOutVersionPageData versionToSaveSateFor);

                /// <summary>
                /// Retrieves the page variations(all different language variations of the same page) for the param. The param page must not be null.
                /// </summary>
                /// <param name="page">the page to retrieve the variations for</param>
                /// <returns>The page variations or a failure code</returns>
                ValueTask<ApiResponse<IList<VariationPage>>> GetVariations(NavigationPage page);

                /// <summary>
                /// Makes a move of a page from one navigationNode to another navigation node. The method moves the NavigationNode 
                /// Information, the page path, the page versions and any variation urls. The method checks if the current user is a contributor for all languages it is 
                /// trying to move. If the current user is indeed a contributor for all languages it has, it moves the language. If the user is not a contributor for 
                /// all languages it fails the request. If there are any error further up in the page's navtigation's family tree, the request fails. 
                /// </summary>
                /// <param name="request"> with the values for what the move should regard. This is page id, and new navigation node id provided in the request. 
                /// Also has a value which decides which variations of the page should be updated with the change in path and url.</param>
                /// <returns>the new page from the navigation node - if there were no error variations has been set or removed</returns>
                ValueTask<ApiResponse<MovePageResult>> MoveAsync(MovePageRequest request);

                /// <summary>
                /// Finds page access identities by page ids, including inherited identities of the pages.
                /// </summary>
                /// <param name="pageIds">The ids of the page with PageId model</param>
                /// <returns>A dictionary containing page ids as key and a list of identity as value</returns>
                ValueTask<ApiResponse<Dictionary<int, IList<string>>>> GetPageAccessIdentitiesByPageIdsAsync(List<int> pageIds);

                /// <summary>
                /// Merges the layout properties for versions in a page hierarchy of layout contexts, the merging is done for two levels deep (page, and child page). 
                /// The layout inheritance is determined by ascending the page hierarchy or the page layout hierarchy (in the case of 
                /// parent page layout or layout bundle inheritance) for parent page version and child page version until an actual layout
                /// is found.
                /// </summary>
                /// <param name="versionId">The id of the version that is used as the current hierarchy base version</param>
                /// <param name="parentLayoutVersionId">The id of the version of the page that holds the layout of its ancestors</param>
                /// <param name="layoutLatestPublishedVersionId">The id of the version of the page that holds the layout</param>
                /// <returns>MergedVersionLayout information for page or an error code</returns>
                ValueTask<ApiResponse<MergedPageVersionLayout>> MergeVersionLayoutsAsync(int versionId, int? parentLayoutVersionId = null, int? layoutLatestPublishedVersionId = null);

            }

            /// <summary>
            /// Contains the routes to the page controller and methods
            /// </summary>
            public static class Routes
            {
                /// <summary>
                /// This base is singular, "api/page". PageSocial.PageRoutes builds on it, so
                /// changing it also moves the comment and like routes.
                /// </summary>
                public const string BaseRoute                           = "api/page";

                /// <summary>
                /// There are two create routes because CreatePage is overloaded: one overload
                /// creates a page with its navigation node, the other creates a language variation
                /// page.
                /// </summary>
                public const string CreateWithNavigation                = BaseRoute + "/create/withnavigation";
                public const string CreateVariationPage                 = BaseRoute + "/create/variationpage";

                /// <summary>
                /// Getting a single page uses the bare base route.
                /// </summary>
                public const string GetPage                             = BaseRoute;
                public const string GetAllPages                         = BaseRoute + "/all";
                public const string GetPageTypesTitleInApp              = BaseRoute + "/getpagetypestitleinapp";
                public const string GetPageTypeTitles                   = BaseRoute + "/getpagetypestitle";
                public const string GetPagesByIds                       = BaseRoute + "/getpages";
                /// <summary>
                /// This route clears cached pages by id. The Interface above has no method for it.
                /// </summary>
                public const string ClearPagesCacheByIds                = BaseRoute + "/clearpagescache";
                public const string GetPageByVersion                    = BaseRoute + "/getpagebyversion";
                /// <summary>
                /// Archive and its validate route share a prefix. The validate route lets a caller
                /// check before archiving.
                /// </summary>
                public const string ArchivePage                         = BaseRoute + "/archive";
                public const string ValidateArchivePage                 = BaseRoute + "/archive/validate";
                public const string SwitchParentPage                    = BaseRoute + "/version/switchparentpage";
                public const string RestorePage                         = BaseRoute + "/restore";
                public const string GetVersionInformation               = BaseRoute + "/getversioninformation";
                /// <summary>
                /// This route serves GetVersionAsync, which fetches one version by its version id.
                /// </summary>
                public const string GetVersion                          = BaseRoute + "/version";
                /// <summary>
                /// The check-out routes follow the version cycle. A version is checked out, then
                /// undone, taken over or checked in, and only then published.
                /// </summary>
                public const string CheckOut                            = BaseRoute + "/checkout";
                public const string TakeOverCheckOut                    = BaseRoute + "/takecheckout";
                public const string UndoCheckOut                        = BaseRoute + "/undocheckout";
                public const string CheckIn                             = BaseRoute + "/checkin";
                public const string Publish                             = BaseRoute + "/publish";
                public const string SendApprovalRequest                 = BaseRoute + "/sendapprovalrequest";
                /// <summary>
                /// These "usejob" routes are variants of the CheckIn and Publish routes. The Interface
                /// above has no methods for them.
                /// </summary>
                public const string CheckInUseJob                       = BaseRoute + "/checkin/usejob";
                public const string PublishUseJob                       = BaseRoute + "/publish/usejob";
                /// <summary>
                /// This route serves UnPublishAllAsync.
                /// </summary>
                public const string Unpublish                           = BaseRoute + "/unpublish";
                public const string GetCheckedOutVersion                = BaseRoute + "/checkedout";
                public const string GetPublishedVersion                 = BaseRoute + "/published";
                /// <summary>
                /// The constant is SaveState, while the Interface method is spelled SaveSateAsync.
                /// Search for both names when renaming.
                /// </summary>
                public const string SaveState                           = BaseRoute + "/savestate";
                /// <summary>
                /// This route serves RevertAsync, which copies the old version, then checks out and
                /// publishes the copy.
                /// </summary>
                public const string Revert                              = BaseRoute + "/revert";
                /// <summary>
                /// This is "api/page/query", which is not the same as
                /// PageQuery.Routes.QueryPagesWithBatchQuery under "api/pages".
                /// </summary>
                public const string QueryPages                          = BaseRoute + "/query";
                public const string AddVariation                        = BaseRoute + "/addvariation";
                public const string GetVariations                       = BaseRoute + "/getvariations";
                /// <summary>
                /// This route serves Page.MoveAsync. It is a different route from
                /// Navigation.Routes.MoveNode, which moves a node rather than a page.
                /// </summary>
                public const string Move                                = BaseRoute + "/move";
                public const string VisitedPage                         = BaseRoute + "/visitedpage";
                public const string VisitedPages                        = BaseRoute + "/visitedpages";
                public const string VisitedPagesWithUserContext         = BaseRoute + "/visitedpageswithusercontext";
                public const string AddVisitedPages                     = BaseRoute + "/visitedpages/add";
                public const string Copy                                = BaseRoute + "/copy";
                public const string CopyVariationPage                   = BaseRoute + "/variationpage/copy";
                public const string AttachVariationPage                 = BaseRoute + "/variationpage/attach";
                public const string InviteCoAuthors                     = BaseRoute + "/invitecoauthors";
                public const string GetSitePagesFolderFullUrl           = BaseRoute + "/sp/sitepages/folderurl";
                /// <summary>
                /// This route deletes a page comment. It sits under "api/page", not under
                /// SocialRoutes.
                /// </summary>
                public const string DeleteComment                       = BaseRoute + "/comment";
                /// <summary>
                /// This route serves GetPageAccessIdentitiesByPageIdsAsync, which takes plain int
                /// ids rather than PageId values.
                /// </summary>
                public const string GetPageAccessIdentitiesByPageIds    = BaseRoute + "/getpageaccessidentities";
                /// <summary>
                /// This route serves MergeVersionLayoutsAsync. Both of its layout version ids are
                /// optional.
                /// </summary>
                public const string MergeVersionLayouts                 = BaseRoute + "/mergeversionlayout";
            }
        }
    }
}
