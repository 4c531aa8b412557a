/*
 * Exposes the navigation service to callers as calls to a remote web content management API, while
 * presenting the same async interface as a local service. Each public method builds a request
 * object where needed and hands it to a private nested HTTP client. That client posts or gets JSON
 * against an "api/navigation" endpoint and deserializes the body into an ApiResponse envelope. A
 * shared unpack helper awaits the envelope, turns a false Success flag into an
 * HttpRequestException, and otherwise returns the Data payload. No state is kept between calls
 * besides the nested client created once in the constructor.
 */
using Calrara.Fx.Models.Shared;
using Calrara.Fx.Http.Common.RequestConfiguration;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using static Calrara.WebContentManagement.Fx.Services.HttpContract.Navigation;
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Calrara.WebContentManagement.Models.Navigation.HttpContractModels;
using Calrara.WebContentManagement.Fx.Services;

namespace Calrara.WebContentManagement.Fx.Navigation
{
    internal class NavigationServiceOverHttp : INavigationService
    {
        /// <summary>
        /// Created once per service instance and reused for every call; all traffic goes through
        /// it.
        /// </summary>
        private NavigationServiceHttpClient NavigationApiHttpClient { get; }

        /// <summary>
        /// The request context is handed to the nested client's constructor, but only the
        /// configured HTTP client is kept there.
        /// </summary>
        public NavigationServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmServiceApi, IWcmContext wcmRequestContext)
        {
            this.NavigationApiHttpClient = new NavigationServiceHttpClient(wcmServiceApi, wcmRequestContext);
        }

        /// <summary>
        /// All four CreateAsync overloads post the same request shape to the same endpoint, and the
        /// server decides the concrete node type. The payload comes back typed as INavigationNode
        /// and is then cast with as. If the runtime node does not match the requested generic type,
        /// the caller gets null instead of an exception.
        /// </summary>
        public async ValueTask<NavigationNode<T>> CreateAsync<T>(T nodeData, NavigationPosition position) where T : NavigationData
        {
            var request = new CreateNavigationRequest
            {
                NodeData = nodeData,
                Position = position
            };

            var result = await UnpackHttpResponse(this.NavigationApiHttpClient.CreateAsync(request), nameof(this.CreateAsync));

            // The as cast yields null on a type mismatch, so callers must check for null even when
            // the call succeeded.
            return result as NavigationNode<T>;
        }

        public async ValueTask<PageNavigationNode<PlainPageNavigationData>> CreateAsync(PlainPageNavigationData nodeData, NavigationPosition position)
        {
            var request = new CreateNavigationRequest
            {
                NodeData = nodeData,
                Position = position
            };

            var result = await UnpackHttpResponse(this.NavigationApiHttpClient.CreateAsync(request), nameof(this.CreateAsync));

            // Same pattern as the generic overload: a mismatched node type from the server ends as
            // null here.
            return result as PageNavigationNode<PlainPageNavigationData>;
        }

        public async ValueTask<PageCollectionNavigationNode<PageCollectionNavigationData>> CreateAsync(PageCollectionNavigationData nodeData, NavigationPosition position)
        {
            var request = new CreateNavigationRequest
            {
                NodeData = nodeData,
                Position = position
            };

            var result = await UnpackHttpResponse(this.NavigationApiHttpClient.CreateAsync(request), nameof(this.CreateAsync));

            return result as PageCollectionNavigationNode<PageCollectionNavigationData>;
        }

        public async ValueTask<PageTypeNavigationNode<PageTypeNavigationData>> CreateAsync(PageTypeNavigationData nodeData, NavigationPosition position)
        {
            var request = new CreateNavigationRequest
            {
                NodeData = nodeData,
                Position = position
            };

            var result = await UnpackHttpResponse(this.NavigationApiHttpClient.CreateAsync(request), nameof(this.CreateAsync));

            return result as PageTypeNavigationNode<PageTypeNavigationData>;
        }

        /// <summary>
        /// A nodeTypes value of -1 and a depth of 1 are the defaults. They are sent unchanged as
        /// query strings, so the server interprets them.
        /// </summary>
        public async ValueTask<IList<INavigationNode>> GetChildrenAsync(INavigationNode node, int nodeTypes = -1, int depth = 1)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetChildrenAsync(node, nodeTypes, depth), nameof(this.GetChildrenAsync));
        }

        /// <summary>
        /// Here a publishing app id selects the children instead of a node. Nothing is posted as
        /// the body; the id travels in the query.
        /// </summary>
        public async ValueTask<IList<INavigationNode>> GetChildrenAsyncFromPublishingApp(Guid publishingAppId, int nodeTypes = -1, int depth = 1)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetChildrenAsyncFromPublishingApp(publishingAppId, nodeTypes, depth), nameof(this.GetChildrenAsyncFromPublishingApp));
        }

        /// <summary>
        /// The optional publishingAppId goes into the query as null when it is absent.
        /// </summary>
        public async ValueTask<NavigationResult> GetNavigationTreeAsync(String path, int nodeTypes = -1, Guid? publishingAppId = null)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetNavigationTreeAsync(path, nodeTypes, publishingAppId), nameof(this.GetNavigationTreeAsync));
        }

        public async ValueTask<NavigationResult> GetNavigationTreeAsync(int nodeId, int nodeTypes = -1)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetNavigationTreeAsync(nodeId, nodeTypes), nameof(this.GetNavigationTreeAsync));
        }

        /// <summary>
        /// Because nodeIds is a params array, calling with no arguments posts an empty JSON array.
        /// The result maps each returned node by its int id.
        /// </summary>
        public async ValueTask<Dictionary<int, INavigationNode>> GetNodesById(params int[] nodeIds)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetNodesById(nodeIds), nameof(this.GetNodesById));
        }

        /// <summary>
        /// nodeTypes comes first here because a params array must be the last parameter. The nested
        /// client takes the arguments in the opposite order, which is why they are swapped when
        /// forwarded.
        /// </summary>
        public async ValueTask<Dictionary<PageId, IList<IPageNavigationNode>>> GetPageNavigationNodesAsync(int nodeTypes = -1, params PageId[] pageIds)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetPageNavigationNodesAsync(pageIds, nodeTypes), nameof(this.GetPageNavigationNodesAsync));
        }

        public async ValueTask<IList<INavigationNode>> GetParentNodesAsync(INavigationNode node, int nodeTypes = -1)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.GetParentNodesAsync(node, nodeTypes), nameof(this.GetParentNodesAsync));
        }

        public async ValueTask<MoveNavigationNodeResult> MoveAsync(INavigationNode node, NavigationPosition newPosition)
        {
            var request = new MoveRequest
            {
                NewPosition = newPosition,
                Node = node
            };

            return await UnpackHttpResponse(this.NavigationApiHttpClient.MoveAsync(request), nameof(this.MoveAsync));
        }

        /// <summary>
        /// Builds the same MovePageCollRequest that ValidateMovingPageCollectionAsync builds. Only
        /// the endpoint differs: this one performs the move, the other only validates it.
        /// </summary>
        public async ValueTask<MovePageCollectionResult> MovePageCollectionAsync(int pageCollectionId, Guid targetPublishingAppId)
        {
            var request = new MovePageCollRequest
            {
                PageCollectionId = pageCollectionId,
                TargetPublishingAppId = targetPublishingAppId
            };

            return await UnpackHttpResponse(this.NavigationApiHttpClient.MovePageCollectionAsync(request), nameof(this.MovePageCollectionAsync));
        }

        public async ValueTask<MovePageCollectionValidationResult> ValidateMovingPageCollectionAsync(int pageCollectionId, Guid targetPublishingAppId)
        {
            var request = new MovePageCollRequest
            {
                PageCollectionId = pageCollectionId,
                TargetPublishingAppId = targetPublishingAppId
            };

            return await UnpackHttpResponse(this.NavigationApiHttpClient.ValidateMovingPageCollectionAsync(request), nameof(this.ValidateMovingPageCollectionAsync));
        }
        public async ValueTask<INavigationNode> UpdateNodeDataAsync(INavigationNode nodeToUpdate)
        {
            return await UnpackHttpResponse(this.NavigationApiHttpClient.UpdateNodeDataAsync(nodeToUpdate), nameof(this.UpdateNodeDataAsync));
        }

        /// <summary>
        /// Uses the non-generic unpack overload, since the API returns no payload. Its only visible
        /// effect is an exception when Success is false.
        /// </summary>
        public async ValueTask DeleteLinkNavigationNodeAsync(int id)
        {
            await UnpackHttpResponse(this.NavigationApiHttpClient.DeleteLinkNavigationNodeAsync(id), nameof(this.DeleteLinkNavigationNodeAsync));
        }

        #region Private classes
        /// <summary>
        /// Maps each contract operation to an HTTP verb and path; Interface is the contract type
        /// brought in by the static using. None of these methods inspect the HTTP status code. The
        /// body is always read as JSON, and success or failure comes only from the envelope the
        /// unpack helpers check.
        /// </summary>
        private class NavigationServiceHttpClient : Interface
        {
            private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

            public NavigationServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IWcmContext wcmRequestContext)
            {
                this.WcmHttpClient = wcmHttpClient;
            }

            public async ValueTask<ApiResponse<INavigationNode>> CreateAsync(CreateNavigationRequest request)
            {
                // The inner await sends the request; the outer await reads and deserializes the
                // response content.
                return await (await this.WcmHttpClient.PostAsJsonAsync("api/navigation", request)).Content.ReadAsJsonAsync<ApiResponse<INavigationNode>>();
            }
            public async ValueTask<ApiResponse<INavigationNode>> UpdateNodeDataAsync(INavigationNode nodeToUpdate)
            {
                // Updates are sent with POST to a dedicated "update" path, and the whole node is
                // serialized as the body.
                return await (await this.WcmHttpClient.PostAsJsonAsync("api/navigation/update", nodeToUpdate)).Content.ReadAsJsonAsync<ApiResponse<INavigationNode>>();
            }

            public async ValueTask<ApiResponse<MoveNavigationNodeResult>> MoveAsync(MoveRequest request)
            {
                return await (await this.WcmHttpClient.PostAsJsonAsync("api/navigation/move", request)).Content.ReadAsJsonAsync<ApiResponse<MoveNavigationNodeResult>>();
            }
            public async ValueTask<ApiResponse<MovePageCollectionResult>> MovePageCollectionAsync(MovePageCollRequest request)
            {
                return await (await this.WcmHttpClient.PostAsJsonAsync("api/navigation/movepagecoll", request)).Content.ReadAsJsonAsync<ApiResponse<MovePageCollectionResult>>();
            }
            public async ValueTask<ApiResponse<MovePageCollectionValidationResult>> ValidateMovingPageCollectionAsync(MovePageCollRequest request)
            {
                return await (await this.WcmHttpClient.PostAsJsonAsync("api/navigation/validatemovepagecoll", request)).Content.ReadAsJsonAsync<ApiResponse<MovePageCollectionValidationResult>>();
            }

            public async ValueTask<ApiResponse<IList<INavigationNode>>> GetParentNodesAsync(INavigationNode node, int nodeTypes = -1)
            {
                // Posts the node as the body and sends nodeTypes in the query; for example, the
                // default adds nodeTypes=-1.
                return await (await this.WcmHttpClient
                    .AddQueryParameters("nodeTypes", nodeTypes.ToString())
                    .PostAsJsonAsync("api/navigation/parents", node)).Content.ReadAsJsonAsync<ApiResponse<IList<INavigationNode>>>();
            }

            public async ValueTask<ApiResponse<IList<INavigationNode>>> GetChildrenAsync(INavigationNode node, int nodeTypes = -1, int depth = 1)
            {
                // Depth and node types travel as query parameters, while the starting node is
                // posted as JSON.
                return await (await this.WcmHttpClient
                    .AddQueryParameters(new HttpRequestConfigurationQueryParameters
                    {
                        { "nodeTypes", nodeTypes.ToString() },
                        { "depth", depth.ToString() }
                    })
                    .PostAsJsonAsync("api/navigation/children", node)).Content.ReadAsJsonAsync<ApiResponse<IList<INavigationNode>>>();
            }

            public async ValueTask<ApiResponse<IList<INavigationNode>>> GetChildrenAsyncFromPublishingApp(Guid publishingAppId, int nodeTypes = -1, int depth = 1)
            {
                return await (await this.WcmHttpClient
                    .AddQueryParameters(new HttpRequestConfigurationQueryParameters
                    {
                        { "nodeTypes", nodeTypes.ToString() },
                        { "depth", depth.ToString() },
                        { "publishingAppId", publishingAppId.ToString() }
                    })
                    .PostAsJsonAsync("api/navigation/publishingapp/children", (string)null)).Content.ReadAsJsonAsync<ApiResponse<IList<INavigationNode>>>();
            }

            public async ValueTask<ApiResponse<Dictionary<int, INavigationNode>>> GetNodesById(int[] nodeIds)
            {
                return await (await this.WcmHttpClient
                    .PostAsJsonAsync("api/navigation/nodes/byids", nodeIds)).Content.ReadAsJsonAsync<ApiResponse<Dictionary<int, INavigationNode>>>();
            }

            public async ValueTask<ApiResponse<NavigationResult>> GetNavigationTreeAsync(String path, int nodeTypes = -1, Guid? publishingAppId = null)
            {
                // A GET with no body, so path and publishingAppId are passed only in the query.
                // publishingAppId?.ToString() gives null when no app id was supplied.
                return await (await this.WcmHttpClient
                    .AddQueryParameters(new HttpRequestConfigurationQueryParameters
                    {
                        {"path", path },
                        {"nodeTypes", nodeTypes.ToString() },
                        {"publishingAppId", publishingAppId?.ToString() },
                    })
                    .GetAsync("api/navigation/tree/bypath")).Content.ReadAsJsonAsync<ApiResponse<NavigationResult>>();
            }

            public async ValueTask<ApiResponse<NavigationResult>> GetNavigationTreeAsync(int nodeId, int nodeTypes = -1)
            {
                // Same tree endpoint family as the path lookup, but selected by nodeId, with no
                // publishing app filter.
                return await (await this.WcmHttpClient
                    .AddQueryParameters(new HttpRequestConfigurationQueryParameters
                    {
                        {"nodeId", nodeId.ToString() },
                        {"nodeTypes", nodeTypes.ToString() },
                    })
                    .GetAsync("api/navigation/tree/byid")).Content.ReadAsJsonAsync<ApiResponse<NavigationResult>>();
            }

            public async ValueTask<ApiResponse<Dictionary<PageId, IList<IPageNavigationNode>>>> GetPageNavigationNodesAsync(PageId[] pageIds, int nodeTypes = -1)
            {
                // The page ids go in the body and only nodeTypes goes in the query. The response
                // is keyed by PageId, with a list of page navigation nodes per page.
                return await (await this.WcmHttpClient
                    .AddQueryParameters(new HttpRequestConfigurationQueryParameters
                    {
                        {"nodeTypes", nodeTypes.ToString() },
                    })
                    .PostAsJsonAsync("api/navigation/pagenodes/byids", pageIds)).Content.ReadAsJsonAsync<ApiResponse<Dictionary<PageId, IList<IPageNavigationNode>>>>();
            }

            public async ValueTask<ApiResponse> DeleteLinkNavigationNodeAsync(int id)
            {
                // The id is appended as a path segment; for example, id 42 gives
                // "api/navigation/linknode/42". The response is read as the payload-less
                // ApiResponse.
                return await (await this.WcmHttpClient
                    .DeleteAsync($"api/navigation/linknode" + $"/{id}")).Content.ReadAsJsonAsync<ApiResponse>();
            }
        }
        #endregion

        /// <summary>
        /// Awaits the nested client's call and checks the envelope's Success flag. Failure throws
        /// HttpRequestException; success returns Data as is, which may be null if the server sent
        /// none. callingMethodName comes from nameof, so overloads sharing a name give the same
        /// prefix. For example, a failed move reads "NavigationServiceOverHttp_MoveAsync received
        /// error in http response. ResponseCode: ..., msg: ...".
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var response = await responseTask;

            if (!response.Success)
            {
                throw new HttpRequestException($"{nameof(NavigationServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }

            return response.Data;
        }

        /// <summary>
        /// Counterpart for operations without a payload. It applies the same Success check and
        /// message format but returns nothing.
        /// </summary>
        private async ValueTask UnpackHttpResponse(ValueTask<ApiResponse> responseTask, string callingMethodName)
        {
            var response = await responseTask;

            if (!response.Success)
            {
                throw new HttpRequestException($"{nameof(NavigationServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
        }
    }
}
