/*
 * Performs page operations (checkout, versioning, publishing, archiving, copying, visited-page
 * tracking and more) by sending them to a remote content-management API over HTTP and turning the
 * wrapped replies into plain results. A private nested client maps operations to endpoints under
 * "api/page", putting identifiers in query parameters and larger objects in a JSON body, and
 * deserializes each reply into an ApiResponse envelope. The outer class builds that client once in
 * its constructor and passes its public calls through one of two UnpackHttpResponse helpers. Those
 * helpers test the envelope's Success flag, throw HttpRequestException on failure and otherwise
 * return Data. The context held by the outer class is read only by GetCurrentPage, the one
 * synchronous member, to choose a default variation.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Calrara.Fx.EnterpriseProperties;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Models.EnterpriseProperties;
using Calrara.Fx.Models.Exceptions;
using Calrara.Fx.Models.Identities;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using Calrara.WebContentManagement.Fx.Services;
using static Calrara.WebContentManagement.Fx.Services.HttpContract.Page;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using Calrara.WebContentManagement.Models.Variations;
using Calrara.WebContentManagement.Models;
using Calrara.WebContentManagement.Models.Layout;
using Calrara.WebContentManagement.Models.PageArchive;
using Calrara.WebContentManagement.Models.Navigation;

namespace Calrara.WebContentManagement.Fx.Page
{
    using Page = global::Calrara.WebContentManagement.Models.Pages.Page;

    /// <summary>
    /// Public members are thin async wrappers; all protocol detail lives in the nested client and
    /// all error detection in UnpackHttpResponse.
    /// </summary>
    internal class PageServiceOverHttp : IPageService
    {
        /// <summary>
        /// Its methods return the deserialized envelope as received and never read Success, so a
        /// failed call is not an exception at this level; the outer class turns it into one.
        /// </summary>
        private class PageServiceHttpClient : Interface
        {
            /// <summary>
            /// Requests use relative paths such as "api/page/checkin", so the host they reach comes
            /// from how this injected client was set up.
            /// </summary>
            private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

            public PageServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext)
            {
                WcmHttpClient = wcmHttpClient;
            }


            public async ValueTask<ApiResponse<IVersionedPageData>> CheckInAsync(ICheckedOutVersionPageData versionToCheckIn)
            {
                // The pattern used throughout: the inner await sends the request with the argument
                // serialized as JSON, and the outer await reads the response body into the
                // envelope type named in ReadAsJsonAsync.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/checkin", versionToCheckIn)).Content.ReadAsJsonAsync<ApiResponse<IVersionedPageData>>();
            }

            public async ValueTask<ApiResponse<ICheckedOutVersionPageData>> TakeOverCheckoutAsync(ICheckedOutVersionPageData versionToTakeOver)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/takecheckout", versionToTakeOver)).Content.ReadAsJsonAsync<ApiResponse<ICheckedOutVersionPageData>>();
            }

            public async ValueTask<ApiResponse<ICheckedOutVersionPageData>> CheckOutAsync(PageId pageId)
            {
                // Checkout sends the page id only as a query parameter and posts a null body; the
                // reply holds the newly checked-out version.
                return await (await WcmHttpClient
                    .AddQueryParameters("pageId", pageId.ToString())
                    .PostAsync("api/page/checkout", null)).Content.ReadAsJsonAsync<ApiResponse<ICheckedOutVersionPageData>>();
            }

            public async ValueTask<ApiResponse<IVersionedPageData>> RevertAsync(IVersionedPageData versionToRevertTo)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/revert", versionToRevertTo))
                    .Content.ReadAsJsonAsync<ApiResponse<IVersionedPageData>>();
            }

            public async ValueTask<ApiResponse<CreatedPageInfo>> CreatePage(VariationPageCreationRequest pageCreationInfo)
            {
                // This overload and the next are chosen by the request type; the variation request
                // goes to create/variationpage and the navigation request to
                // create/withnavigation.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/create/variationpage", pageCreationInfo))
                    .Content.ReadAsJsonAsync<ApiResponse<CreatedPageInfo>>();
            }

            public async ValueTask<ApiResponse<CreatedPageWithNavigationInfo>> CreatePage(PageWithNavigationCreationRequest pageCreationInfo)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/create/withnavigation", pageCreationInfo))
                    .Content.ReadAsJsonAsync<ApiResponse<CreatedPageWithNavigationInfo>>();
            }

            public async ValueTask<ApiResponse<ArchivePageResult>> ArchivePageAsync(PageId pageId, string comment)
            {
                // The page id travels in the query string while the free-text comment is the JSON
                // body, so the comment is serialized as a JSON string.
                return await (await WcmHttpClient
                    .AddQueryParameters("pageId", pageId.ToString())
                    .PostAsJsonAsync("api/page/archive", comment))
                    .Content.ReadAsJsonAsync<ApiResponse<ArchivePageResult>>();
            }

            public async ValueTask<ApiResponse<ValidationArchivePageResult>> ValidateArchivePageAsync(PageId pageId)
            {
                // Validation is a GET on the archive path plus "/validate" and sends nothing in
                // the body, so it can be run before ArchivePageAsync without changing anything on
                // this side.
                return await (await WcmHttpClient.AddQueryParameters("pageId", pageId.ToString())
                    .GetAsync("api/page/archive/validate"))
                    .Content.ReadAsJsonAsync<ApiResponse<ValidationArchivePageResult>>();
            }

            public async ValueTask<ApiResponse> SwitchParentPageAsync(PageId fromPageId, PageId toPageId)
            {
                // Both page ids go in the query string; the non-generic ApiResponse carries no
                // data, so callers learn only success or failure.
                return await (await WcmHttpClient
                    .AddQueryParameters("fromPageId", fromPageId.ToString())
                    .AddQueryParameters("toPageId", toPageId.ToString())
                    .PostAsync("api/page/version/switchparentpage", null))
                    .Content.ReadAsJsonAsync<ApiResponse>();
            }

            public async ValueTask<ApiResponse<RestorePageResult>> RestorePageAsync(RestorePageMessage restorePageRequest)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/restore", restorePageRequest))
                    .Content.ReadAsJsonAsync<ApiResponse<RestorePageResult>>();
            }


            public async ValueTask<ApiResponse<IList<Page>>> GetAllPagesAsync(int typesToGet = -1)
            {
                // typesToGet is sent even when it keeps its default, as its decimal text (-1
                // becomes "-1").
                return await (await WcmHttpClient
                    .AddQueryParameters("typesToGet", typesToGet.ToString())
                    .GetAsync("api/page/all"))
                    .Content.ReadAsJsonAsync<ApiResponse<IList<Page>>>();
            }

            public async ValueTask<ApiResponse<IList<PageTypeTitle>>> GetPageTypesTitleInAppAsync(Guid[] publishingAppIds, bool all = false, bool tenantScope = false)
            {
                // The flags go through bool.ToString, so the query holds "True" or "False"; the
                // app id array is the JSON body.
                return await (await WcmHttpClient
                    .AddQueryParameters("all", all.ToString())
                    .AddQueryParameters("tenantScope", tenantScope.ToString())
                    .PostAsJsonAsync("api/page/getpagetypestitleinapp",
                        publishingAppIds))
                    .Content.ReadAsJsonAsync<ApiResponse<IList<PageTypeTitle>>>();
            }

            public async ValueTask<ApiResponse<IList<PageTypeTitle>>> GetPageTypeTitlesAsync(int[] pageTypeIds)
            {
                // The type ids are posted as a JSON array rather than as query parameters, so the
                // list length does not lengthen the URL.
                return await (await WcmHttpClient
                    .PostAsJsonAsync("api/page/getpagetypestitle",
                        pageTypeIds))
                    .Content.ReadAsJsonAsync<ApiResponse<IList<PageTypeTitle>>>();
            }

            public async ValueTask<ApiResponse<IList<VersionInformation>>> GetVersionInformationAsync(PageId pageId)
            {
                // A GET keyed by page id; the result is a list with one entry per version the
                // service reports.
                return await (await WcmHttpClient
                    .AddQueryParameters("pageId", pageId.ToString())
                    .GetAsync("api/page/getversioninformation"))
                    .Content.ReadAsJsonAsync<ApiResponse<IList<VersionInformation>>>();
            }

            public async ValueTask<ApiResponse<ICheckedOutVersionPageData>> GetCheckedOutVersionAsync(PageId pageId)
            {
                // Returns the current checked-out version of the page as the service reports it.
                return await (await WcmHttpClient.AddQueryParameters("pageId", pageId.ToString()).GetAsync("api/page/checkedout"))
                    .Content.ReadAsJsonAsync<ApiResponse<ICheckedOutVersionPageData>>();
            }

            public async ValueTask<ApiResponse<Page>> GetPage(PageId pageId)
            {
                // Sends the same GET to "api/page" as GetPageAsync(PageId) further down.
                return await (await WcmHttpClient.AddQueryParameters("pageId", pageId.ToString())
                    .GetAsync("api/page")).Content.ReadAsJsonAsync<ApiResponse<Page>>();
            }

            public async ValueTask<ApiResponse<CreatedPageWithNavigationInfo>> CopyPageAsync(PageId pageId, PageId targetParentPageId)
            {
                // The conditional passes null instead of calling ToString on a missing target
                // parent; the explicit string type argument is needed because a bare null body
                // gives the generic PostAsJsonAsync nothing to infer its type from.
                return await (await WcmHttpClient.AddQueryParameters("pageId", pageId.ToString())
                    .AddQueryParameters("targetParentPageId", targetParentPageId != null ? targetParentPageId.ToString() : null)
                    .PostAsJsonAsync<string>("api/page/copy", null))
                    .Content.ReadAsJsonAsync<ApiResponse<CreatedPageWithNavigationInfo>>();
            }

            public async ValueTask<ApiResponse<Page>> GetPageAsync(IVersionedPageData version)
            {
                // Posts the whole version object, not just an id, and gets back the page that
                // version belongs to.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/getpagebyversion", version))
                    .Content.ReadAsJsonAsync<ApiResponse<Page>>();
            }

            public async ValueTask<ApiResponse<Page>> GetPageAsync(PageId pageId)
            {
                return await (await WcmHttpClient.AddQueryParameters("pageId", pageId.ToString())
                    .GetAsync("api/page")).Content.ReadAsJsonAsync<ApiResponse<Page>>();
            }

            public async ValueTask<ApiResponse<Dictionary<PageId, Page>>> GetPagesAsync(PageId[] pageIds)
            {
                // The ids are the JSON body; the reply is read as a dictionary keyed by PageId.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/getpages", pageIds))
                .Content.ReadAsJsonAsync<ApiResponse<Dictionary<PageId, Page>>>();
            }

            public async ValueTask<ApiResponse> ClearPagesCacheAsync(PageId[] pageIds)
            {
                // Reports only success or failure through the non-generic envelope.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/clearpagescache", pageIds))
                    .Content.ReadAsJsonAsync<ApiResponse>();
            }

            public async ValueTask<ApiResponse<IPublishedVersionPageData>> GetPublishedVersionAsync(PageId pageId)
            {
                // The published version comes back as IPublishedVersionPageData, the type
                // UnPublishAllAsync takes.
                return await (
                    await WcmHttpClient.AddQueryParameters("pageId", pageId.ToString()).GetAsync("api/page/published"))
                    .Content.ReadAsJsonAsync<ApiResponse<IPublishedVersionPageData>>();
            }

            public async ValueTask<ApiResponse<IVersionedPageData>> GetVersionAsync(int versionId)
            {
                // Looks a version up by its integer id in the query string rather than by page id.
                return await (await WcmHttpClient.AddQueryParameters("versionId", versionId.ToString()).GetAsync("api/page/version"))
                    .Content.ReadAsJsonAsync<ApiResponse<IVersionedPageData>>();
            }

            public async ValueTask<ApiResponse<IPublishedVersionPageData>> PublishAsync(IVersionedPageData versionToPublish)
            {
                // The version to publish is posted whole; the reply is that version in its
                // published form.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/publish", versionToPublish))
                    .Content.ReadAsJsonAsync<ApiResponse<IPublishedVersionPageData>>();
            }


            public async ValueTask<ApiResponse<ICheckedOutVersionPageData>> SaveSateAsync(ICheckedOutVersionPageData versionToSaveSateFor)
            {
                // Posts the checked-out version to "api/page/savestate" and returns the
                // checked-out version from the reply.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/savestate", versionToSaveSateFor))
                    .Content.ReadAsJsonAsync<ApiResponse<ICheckedOutVersionPageData>>();
            }

            public async ValueTask<ApiResponse<IVersionedPageData>> UndoCheckOutAsync(ICheckedOutVersionPageData versionToUndo)
            {
                // Undoing a checkout posts the checked-out version and returns a plain versioned
                // page, no longer a checkout.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/undocheckout", versionToUndo))
                    .Content.ReadAsJsonAsync<ApiResponse<IVersionedPageData>>();
            }

            public async ValueTask<ApiResponse<IVersionedPageData>> UnPublishAllAsync(IPublishedVersionPageData publishedVersionToUnpublish)
            {
                // Takes a published version and posts it to "api/page/unpublish"; the result is a
                // non-published versioned page.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/unpublish", publishedVersionToUnpublish))
                    .Content.ReadAsJsonAsync<ApiResponse<IVersionedPageData>>();
            }

            /// <summary>
            /// Unlike the rest of the class, page ids here are plain ints in a List, and the result
            /// maps each int id to a list of identity strings.
            /// </summary>
            [Obsolete]
            public async ValueTask<ApiResponse<Dictionary<int, IList<string>>>> GetPageAccessIdentitiesByPageIdsAsync(List<int> pageIds)
            {
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/getpageaccessidentities", pageIds))
                     .Content.ReadAsJsonAsync<ApiResponse<Dictionary<int, IList<string>>>>();
            }

            public async ValueTask<ApiResponse<MergedPageVersionLayout>> MergeVersionLayoutsAsync(int versionId, int? parentLayoutVersionId = null, int? layoutLatestPublishedVersionId = null)
            {
                // The query always starts with versionId; the two optional ids are added only when
                // they have a value, so a missing one is left out of the URL instead of being sent
                // empty.
                var requestClient = WcmHttpClient
                    .AddQueryParameters("versionId", versionId.ToString());

                if (parentLayoutVersionId.HasValue)
                {
                    // ToString on a nullable with a value gives the number's digits, for example
                    // 42 becomes "42".
                    requestClient = requestClient.AddQueryParameters("parentLayoutVersionId", parentLayoutVersionId.ToString());
                }

                if (layoutLatestPublishedVersionId.HasValue)
                {
                    requestClient = requestClient.AddQueryParameters("layoutLatestPublishedVersionId", layoutLatestPublishedVersionId.ToString());
                }

                // The finished client with all chosen parameters issues a single GET to
                // "api/page/mergeversionlayout".
                return await (await requestClient.GetAsync("api/page/mergeversionlayout")).Content.ReadAsJsonAsync<ApiResponse<MergedPageVersionLayout>>();
            }

            public async ValueTask<ApiResponse<IList<VariationPage>>> GetVariations(Page page)
            {
                // The whole page object is posted, and the reply lists that page's variation
                // pages.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/getvariations", page))
                    .Content.ReadAsJsonAsync<ApiResponse<IList<VariationPage>>>();
            }

            public async ValueTask<ApiResponse<IVersionedPageData>> SendApprovalRequestAsync(ApprovalRequestInfo approvalRequestInfo)
            {
                // Sending an approval request returns the resulting versioned page from the reply.
                return await (await WcmHttpClient.PostAsJsonAsync("api/page/sendapprovalrequest", approvalRequestInfo))
                    .Content.ReadAsJsonAsync<ApiResponse<IVersionedPageData>>();
            }

            public ValueTask<ApiResponse<MovePageResult>> MoveAsync(MovePageRequest request)
            {
                throw new NotImplementedException();
            }


            public async ValueTask<ApiResponse<List<VisitedPage>>> GetVisitedPages(params PageId[] pageIds)
            {
                // The same send-then-read pattern split into two statements; the ids are the JSON
                // body.
                var response = await WcmHttpClient.PostAsJsonAsync("api/page/visitedpages", pageIds);
                return await response.Content.ReadAsJsonAsync<ApiResponse<List<VisitedPage>>>();
            }

            public async ValueTask<ApiResponse<List<VisitedPage>>> GetVisitedPages(UserIdentity userIdentity, params PageId[] pageIds)
            {
                // The user identity becomes part of the URL path through its string form, while
                // the ids go in the body.
                var response = await WcmHttpClient.PostAsJsonAsync($"api/page/visitedpages/{userIdentity}", pageIds);
                return await response.Content.ReadAsJsonAsync<ApiResponse<List<VisitedPage>>>();
            }

            public async ValueTask<ApiResponse<List<VisitedPage>>> GetVisitedPagesWithUserContext(params PageId[] pageIds)
            {
                // RunAsCurrentUser is applied to the client before the POST, which separates this
                // call from the plain GetVisitedPages overload that posts without it.
                var response = await WcmHttpClient.RunAsCurrentUser().PostAsJsonAsync("api/page/visitedpageswithusercontext", pageIds);
                return await response.Content.ReadAsJsonAsync<ApiResponse<List<VisitedPage>>>();
            }

            public async ValueTask<ApiResponse<List<VisitedPage>>> AddVisitedPages(UserIdentity userIdentity, params PageId[] pageIds)
            {
                // Same path as the identity-based GetVisitedPages, but PUT instead of POST, so the
                // HTTP verb alone separates adding visits from reading them.
                var response = await WcmHttpClient.PutAsJsonAsync($"api/page/visitedpages/{userIdentity}", pageIds);
                return await response.Content.ReadAsJsonAsync<ApiResponse<List<VisitedPage>>>();
            }

            public async ValueTask<ApiResponse<List<VisitedPage>>> AddVisitedPages(params PageId[] pageIds)
            {
                // Adding visits for the current user posts to "visitedpages/add" with
                // RunAsCurrentUser, not the PUT used by the identity overload.
                var response = await WcmHttpClient.RunAsCurrentUser().PostAsJsonAsync("api/page/visitedpages/add", pageIds);
                return await response.Content.ReadAsJsonAsync<ApiResponse<List<VisitedPage>>>();
            }
        }

        /// <summary>
        /// Built once in the constructor from the injected HTTP client; the public page methods
        /// send their requests through it.
        /// </summary>
        private PageServiceHttpClient PageApiHttpClient { get; }

        private IEnterprisePropertyService EnterprisePropertyService { get; }

        /// <summary>
        /// Read only by GetCurrentPage, to supply the variation when the caller passes none.
        /// </summary>
        private IWcmContext WcmContext { get; }



        /// <summary>
        /// The same context instance is handed to the nested client and also kept here for
        /// GetCurrentPage.
        /// </summary>
        public PageServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext, IEnterprisePropertyService enterprisePropertyService)
        {
            PageApiHttpClient = new PageServiceHttpClient(wcmHttpClient, wcmRequestContext);
            EnterprisePropertyService = enterprisePropertyService;
            WcmContext = wcmRequestContext;
        }

        public async ValueTask<ICheckedOutVersionPageData> CheckOutAsync(PageId pageId)
        {
            // nameof passes the method name into the error text built by UnpackHttpResponse, so a
            // failure names the operation that failed.
            return await UnpackHttpResponse(PageApiHttpClient.CheckOutAsync(pageId), nameof(CheckOutAsync));
        }

        public async ValueTask<CreatedPageInfo> CreatePageAsync<T>(T pageData, PageId originalPageId, VariationId variationId) where T : PageData
        {
            // Wrapping the arguments in a VariationPageCreationRequest is what selects the
            // create/variationpage overload of the nested CreatePage.
            var request = new VariationPageCreationRequest()
            {
                PageData = pageData,
                OriginalPageId = originalPageId,
                VariationId = variationId
            };

            return await UnpackHttpResponse(PageApiHttpClient.CreatePage(request), nameof(CreatePageAsync));
        }

        public async ValueTask<CreatedPageWithNavigationInfo> CreatePageAsync<T>(T pageData, string urlSegment, NavigationPosition navNodePosition) where T : PageData
        {
            // Wrapping in PageWithNavigationCreationRequest selects the create/withnavigation
            // endpoint instead; both overloads report the same name, CreatePageAsync, in errors.
            var request = new PageWithNavigationCreationRequest()
            {
                PageData = pageData,
                UrlSegment = urlSegment,
                Position = navNodePosition
            };

            return await UnpackHttpResponse(PageApiHttpClient.CreatePage(request), nameof(CreatePageAsync));
        }

        public async ValueTask<ArchivePageResult> ArchivePageAsync(PageId pageId, string comment)
        {
            return await UnpackHttpResponse(PageApiHttpClient.ArchivePageAsync(pageId, comment), nameof(ArchivePageAsync));
        }

        public async ValueTask<ValidationArchivePageResult> ValidateArchivePageAsync(PageId pageId)
        {
            return await UnpackHttpResponse(PageApiHttpClient.ValidateArchivePageAsync(pageId), nameof(ValidateArchivePageAsync));
        }

        public async ValueTask SwitchParentPageAsync(PageId fromPageId, PageId toPageId)
        {
            // Uses the non-generic helper, so there is nothing to return and a failure surfaces
            // only as the thrown exception.
            await UnpackHttpResponse(PageApiHttpClient.SwitchParentPageAsync(fromPageId, toPageId), nameof(SwitchParentPageAsync));
        }

        public async ValueTask<RestorePageResult> RestorePageAsync(PageArchiveInformationReference pageArchiveInformationReference, int? parentPageNavigationNodeId, string currentPageNavigationNodeUrlSegment)
        {
            // The parent navigation node id may be null and is copied into the message unchanged,
            // along with the URL segment.
            var restoreMessage = new RestorePageMessage
            {
                PageArchiveInformationReference = pageArchiveInformationReference,
                ParentPageNavigationNodeId = parentPageNavigationNodeId,
                CurrentPageNavigationNodeUrlSegment = currentPageNavigationNodeUrlSegment
            };

            return await UnpackHttpResponse(PageApiHttpClient.RestorePageAsync(restoreMessage), nameof(RestorePageAsync));
        }

        public async ValueTask<IList<Page>> GetAllPagesAsync(int typesToGet = -1)
        {
            // typesToGet keeps the same default of -1 as the nested client, so both layers send
            // the same value when it is omitted.
            return await UnpackHttpResponse(PageApiHttpClient.GetAllPagesAsync(typesToGet), nameof(GetAllPagesAsync));
        }

        public async ValueTask<IList<PageTypeTitle>> GetPageTypesTitleInAppAsync(Guid[] publishingAppIds, bool all = false, bool tenantScope = false)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetPageTypesTitleInAppAsync(publishingAppIds, all, tenantScope), nameof(GetPageTypesTitleInAppAsync));
        }

        public async ValueTask<IList<PageTypeTitle>> GetPageTypeTitlesAsync(int[] pageTypeIds)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetPageTypeTitlesAsync(pageTypeIds), nameof(GetPageTypeTitlesAsync));
        }

        public async ValueTask<IList<VersionInformation>> GetVersionInformationAsync(PageId pageId)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetVersionInformationAsync(pageId), nameof(GetVersionInformationAsync));
        }

        public async ValueTask<ICheckedOutVersionPageData> GetCheckedOutVersionAsync(PageId pageId)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetCheckedOutVersionAsync(pageId), nameof(GetCheckedOutVersionAsync));
        }

        public async ValueTask<Page> GetPageAsync(IVersionedPageData version)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetPageAsync(version), nameof(GetPageAsync));
        }

        public async ValueTask<Page> GetPageAsync(PageId pageId)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetPageAsync(pageId), nameof(GetPageAsync));
        }

        public async ValueTask<Dictionary<PageId, Page>> GetPagesAsync(params PageId[] pageIds)
        {
            // With params, callers may pass single ids; a call with none posts an empty JSON
            // array.
            return await UnpackHttpResponse(PageApiHttpClient.GetPagesAsync(pageIds), nameof(GetPagesAsync));
        }

        public async ValueTask ClearPagesCacheAsync(params PageId[] pageIds)
        {
            // Clears through the non-generic helper; success returns nothing.
            await UnpackHttpResponse(PageApiHttpClient.ClearPagesCacheAsync(pageIds), nameof(ClearPagesCacheAsync));
        }

        public async ValueTask<IPublishedVersionPageData> GetPublishedVersionAsync(PageId pageId)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetPublishedVersionAsync(pageId), nameof(GetPublishedVersionAsync));
        }

        public async ValueTask<IVersionedPageData> GetVersionAsync(int versionId)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetVersionAsync(versionId), nameof(GetVersionAsync));
        }

        public async ValueTask<IPublishedVersionPageData> PublishAsync(IVersionedPageData versionToPublish)
        {
            return await UnpackHttpResponse(PageApiHttpClient.PublishAsync(versionToPublish), nameof(PublishAsync));
        }

        /// <summary>
        /// Passes the checked-out version straight through; the returned version is the one from
        /// the service reply, not the argument.
        /// </summary>
        public async ValueTask<ICheckedOutVersionPageData> SaveSateAsync(ICheckedOutVersionPageData versionToSaveSateFor)
        {
            return await UnpackHttpResponse(PageApiHttpClient.SaveSateAsync(versionToSaveSateFor), nameof(SaveSateAsync));
        }

        public async ValueTask<IVersionedPageData> UndoCheckOutAsync(ICheckedOutVersionPageData versionToUndo)
        {
            return await UnpackHttpResponse(PageApiHttpClient.UndoCheckOutAsync(versionToUndo), nameof(UndoCheckOutAsync));
        }

        public async ValueTask<IVersionedPageData> UnPublishAllAsync(IPublishedVersionPageData publishedVersionToUnpublish)
        {
            return await UnpackHttpResponse(PageApiHttpClient.UnPublishAllAsync(publishedVersionToUnpublish), nameof(UnPublishAllAsync));
        }

        public async ValueTask<IVersionedPageData> RevertAsync(IVersionedPageData versionToRevertTo)
        {
            return await UnpackHttpResponse(PageApiHttpClient.RevertAsync(versionToRevertTo), nameof(RevertAsync));
        }

        public async ValueTask<ICheckedOutVersionPageData> TakeOverCheckoutAsync(ICheckedOutVersionPageData versionToTakeOver)
        {
            // Taking over a checkout posts the caller's checked-out version and returns the
            // checkout from the reply.
            return await UnpackHttpResponse(PageApiHttpClient.TakeOverCheckoutAsync(versionToTakeOver), nameof(TakeOverCheckoutAsync));
        }

        public async ValueTask<IVersionedPageData> CheckInAsync(ICheckedOutVersionPageData versionToCheckIn)
        {
            return await UnpackHttpResponse(PageApiHttpClient.CheckInAsync(versionToCheckIn), nameof(CheckInAsync));
        }

        public async ValueTask<IVersionedPageData> SendApprovalRequestAsync(ApprovalRequestInfo approvalRequestInfo)
        {
            return await UnpackHttpResponse(PageApiHttpClient.SendApprovalRequestAsync(approvalRequestInfo), nameof(SendApprovalRequestAsync));
        }

        public async ValueTask<Dictionary<int, IList<string>>> GetPageAccessIdentitiesByPageIdsAsync(List<int> pageIds)
        {
            // Calls the nested member marked Obsolete; the int-keyed result is returned unchanged.
            return await UnpackHttpResponse(PageApiHttpClient.GetPageAccessIdentitiesByPageIdsAsync(pageIds), nameof(GetPageAccessIdentitiesByPageIdsAsync));
        }

        public async ValueTask<MergedPageVersionLayout> MergeVersionLayoutsAsync(IVersionedPageData target, IVersionedPageData source)
        {
            // Only two ids are sent: target.Id as versionId and source.Id as
            // parentLayoutVersionId, so layoutLatestPublishedVersionId is never added from here. A
            // null target or source throws before any request is made.
            return await UnpackHttpResponse(PageApiHttpClient.MergeVersionLayoutsAsync(target.Id, source.Id), nameof(MergeVersionLayoutsAsync));
        }

        /// <summary>
        /// Awaits the ValueTask exactly once, as a ValueTask allows. On failure the message joins
        /// the class and method names, e.g. "PageServiceOverHttp_CheckOutAsync received error in
        /// http response. ResponseCode: ..., msg: ...". On success Data is returned as is.
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException($"{nameof(PageServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
            return response.Data;
        }
        /// <summary>
        /// Same check for calls whose envelope carries no data; completing without an exception is
        /// the success signal.
        /// </summary>
        private async ValueTask UnpackHttpResponse(ValueTask<ApiResponse> responseTask, string callingMethodName)
        {
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException($"{nameof(PageServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
        }

        public async ValueTask<IList<VariationPage>> GetVariations(Page page)
        {
            // Returns the variation pages the service reports for the given page.
            return await UnpackHttpResponse(PageApiHttpClient.GetVariations(page), nameof(GetVariations));
        }

        public ValueTask<MovePageResult> MoveAsync(MovePageRequest request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The page the node points to or, when a variation is targeted (the context's when none is
        /// given), its page in that variation. The calls run off the caller's context, since this
        /// member is synchronous.
        /// </summary>
        public Page GetCurrentPage(IPageNavigationNode pageNavigationNode, VariationId targetVariationId = default)
        {
            // Task.Run moves the async call off the caller's synchronization context and
            // GetAwaiter().GetResult() blocks until it ends; GetResult rethrows the
            // HttpRequestException itself, not wrapped in an AggregateException.
            var page = Task.Run(() => GetPageAsync(pageNavigationNode.PageId).AsTask()).GetAwaiter().GetResult();
            // An explicit argument wins; when it is left at its null default, ?? falls back to the
            // context's variation.
            var variationId = targetVariationId ?? WcmContext.VariationId;
            // No variation to resolve, or the page is already in the wanted one: the first request
            // is enough and the variations request is skipped.
            if (variationId == null || variationId.Equals(page.VariationId))
            {
                return page;
            }
            var variationPages = Task.Run(() => GetVariations(page).AsTask()).GetAwaiter().GetResult();
            // Picks the first variation whose page is in the wanted variation, falling back to the
            // original page. Example: page in variation A, wanted B, variations [A, C] gives no
            // match, so the page from the first request is returned.
            return variationPages.FirstOrDefault(v => variationId.Equals(v.Page.VariationId))?.Page ?? page;
        }

        public async ValueTask<CreatedPageWithNavigationInfo> CopyPageAsync(PageId pageId, PageId targetParentPageId = null)
        {
            // targetParentPageId defaults to null, which the nested client turns into a null query
            // value instead of calling ToString.
            return await UnpackHttpResponse(PageApiHttpClient.CopyPageAsync(pageId, targetParentPageId), nameof(CopyPageAsync));
        }

        public async ValueTask<List<VisitedPage>> GetVisitedPages(params PageId[] pageIds)
        {
            // Shares the error name GetVisitedPages with the identity overload below, so an error
            // message does not say which overload failed.
            return await UnpackHttpResponse(PageApiHttpClient.GetVisitedPages(pageIds), nameof(GetVisitedPages));
        }

        public async ValueTask<List<VisitedPage>> GetVisitedPages(UserIdentity userIdentity, params PageId[] pageIds)
        {
            return await UnpackHttpResponse(PageApiHttpClient.GetVisitedPages(userIdentity, pageIds), nameof(GetVisitedPages));
        }

        public async ValueTask<List<VisitedPage>> GetVisitedPagesWithUserContext(params PageId[] pageIds)
        {
            // Forwards to the variant that applies RunAsCurrentUser before posting.
            return await UnpackHttpResponse(PageApiHttpClient.GetVisitedPagesWithUserContext(pageIds), nameof(GetVisitedPagesWithUserContext));
        }

        public async ValueTask<List<VisitedPage>> AddVisitedPages(UserIdentity userIdentity, params PageId[] pageIds)
        {
            // Forwards to the PUT on the identity path; the reply is a list of visited pages.
            return await UnpackHttpResponse(PageApiHttpClient.AddVisitedPages(userIdentity, pageIds), nameof(AddVisitedPages));
        }

        public async ValueTask<List<VisitedPage>> AddVisitedPages(params PageId[] pageIds)
        {
            // The current-user variant; like the identity overload, errors are reported as
            // AddVisitedPages.
            return await UnpackHttpResponse(PageApiHttpClient.AddVisitedPages(pageIds), nameof(AddVisitedPages));
        }
    }
}
