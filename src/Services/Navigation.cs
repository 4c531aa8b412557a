using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Navigation.HttpContractModels;
using Calrara.WebContentManagement.Models.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public sealed partial class HttpContract
    {
        /// <summary>
        /// The private constructor keeps this outer class from being instantiated, so it serves
        /// only as a namespace that groups the nested contracts, which are spread over several
        /// partial files.
        /// </summary>
        private HttpContract() { }

        /// <summary>
        /// This groups the navigation tree contract with its routes, so a client and the controller
        /// can agree on both from one place.
        /// </summary>
        public class Navigation
        {
            /// <summary>
            /// The contract for the navigation tree. The int nodeTypes parameters default to -1,
            /// and any negative value means no filtering by node type.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Create a navigation node. The new node has a temporary path, and the path will include Id of the 
                /// new node, so after the request has been created, this method updates the version of the return 
                /// item two times:
                /// First time to add the Id to the the path, so that it can be used to create the microsite.
                /// Second time to add the OriginalVersion to the items.
                /// </summary>
                /// <param name="request">The request with information about the node that will be created</param>
                /// <returns>The new node wrapped in an ApiResponse</returns>
                ValueTask<ApiResponse<INavigationNode>> CreateAsync(CreateNavigationRequest request);

                /// <summary>
                /// Update the data of an existing node. The id of the input parameter is used to decide which node to update. 
                /// The updated node is taken from one of these parameters
                /// </summary>
                /// <param name="nodeToUpdate">The data to update to the node. nodeToUpdate.Data must be non-null, and it's the Data 
                /// property that is updated. Any changes to the <see cref="INavigationNodeVersion.Path"/>, 
                /// <see cref="INavigationNodeVersion.IsDiscovery"/>, or <see cref="INavigationNodeVersion.Ordinal"/> will be ignored.</param>
                /// <returns>
                /// The updated node wrapped in an ApiResponse
                /// </returns>
                ValueTask<ApiResponse<INavigationNode>> UpdateNodeDataAsync(INavigationNode nodeToUpdate);

                /// <summary>
                /// Move a node with a subtree of children to another parent node. Given that the new node might have 
                /// the same path as another node, this method also modifies the data of the node to have 
                /// <see cref="ICalraraBaseItemData.Codename"/> and <see cref="INamedData.Name"/> two entries of 1 higher 
                /// than the highest number already existing of the path.
                /// Before the moving take place, this method validates that the move is possible. If not, a 
                /// Failure Code is returned and no move is performed. The cases that are checked are:
                /// (1) If there are not any node with the Id of <see cref="MoveRequest.MoveNode"/> 
                /// (2) If there are not any node with the Id of <see cref="MoveRequest.ParentNode"/> 
                /// (3) If the node that should be moved has a type of <see cref="NavigationNodeType.Request"/>. This type is 
                ///     only used to create new nodes. When updating the <see cref="NavigationNodeType"/> wil always be
                ///     changed to default.
                /// (4) If a Link Navigation Node is being moved
                /// </summary>
                /// <param name="request">The request that contains the information about what node should be moved, 
                /// and which parent node it should be moved to</param>
                /// <returns>
                /// A <see cref="MoveNavigationNodeResult"/> with all nodes that have been moved (i.e. the updated nodes). If a 
                /// special error occurred, it is returned as a <see cref="MoveNavigationNodeResult.ErrorCode"/>, else it will 
                /// have a value of <see cref="MoveNavigationNodeResult.ErrorCode"/> <see cref="MoveError.NoError"/>
                /// </returns>
                ValueTask<ApiResponse<MoveNavigationNodeResult>> MoveAsync(MoveRequest request);

                /// <summary>
                /// Move a Page Collections to another parent node. Before the moving take place, this method validates 
                /// that the move is possible. If not, a Failure Code is returned and no move is performed. The cases 
                /// that are checked are:
                /// (1) If there are not any node with the Id of <see cref="MovePageCollRequest.MoveNodes"/> 
                /// (2) If there are not any node with the Id of <see cref="MovePageCollRequest.ParentNode"/> 
                /// (3) If the nodes that should be moved has a type of <see cref="NavigationNodeType.Request"/>. This type is 
                ///     only used to create new nodes. When updating the <see cref="NavigationNodeType"/> wil always be
                ///     changed to default.
                /// </summary>
                /// <param name="request">The request that contains the information about what node and parent node</param>
                /// <returns>
                /// A <see cref="MovePageCollectionResult"/> with all conflict nodes and error code
                /// </returns>
                ValueTask<ApiResponse<MovePageCollectionResult>> MovePageCollectionAsync(MovePageCollRequest request);

                /// <summary>
                /// To validate all conflict nodes between the new parent node and moved nodes
                /// (1) If there are not any node with the Id of <see cref="MovePageCollRequest.MoveNodes"/> 
                /// (2) If there are not any node with the Id of <see cref="MovePageCollRequest.ParentNode"/> 
                /// (3) If the nodes that should be moved has a type of <see cref="NavigationNodeType.Request"/>. This type is 
                ///     only used to create new nodes. When updating the <see cref="NavigationNodeType"/> wil always be
                ///     changed to default.
                /// </summary>
                /// <param name="request">The request that contains the information about what node and parent node</param>
                /// <returns>
                /// A <see cref="MovePageCollectionValidationResult"/> with all conflict nodes and error code
                /// </returns>
                ValueTask<ApiResponse<MovePageCollectionValidationResult>> ValidateMovingPageCollectionAsync(MovePageCollRequest request);

                /// <summary>
                /// Gets all the parent nodes for a node and the rest of the hierarchy up to the root
                /// </summary>
                /// <param name="node">The node to get the parents from</param>
                /// <param name="nodeTypes">Which types of nodes that should be included. If this parameter is not
                /// provided or less than 0, this parameter will be ignored </param>
                /// <returns>
                /// A list with all the parent nodes up to the root
                /// </returns>
                ValueTask<ApiResponse<IList<INavigationNode>>> GetParentNodesAsync(INavigationNode node, int nodeTypes = -1);

                /// <summary>
                /// Gets the children for a node
                /// </summary>
                /// <param name="node">The node to get the children from</param>
                /// <param name="nodeTypes">Which types of nodes that should be included. If this parameter is not
                /// provided or less than 0, this parameter will be ignored </param>
                /// <param name="depth">How many levels of children in the tree that should be included</param>
                /// <returns>
                /// A list with all the children nodes in the tree, nodes is ordered by the Ordinal parameter. Does
                /// not return null,  but an empty list if there are not any children</returns>
                ValueTask<ApiResponse<IList<INavigationNode>>> GetChildrenAsync(INavigationNode node, int nodeTypes = -1, int depth = 1);

                /// <summary>
                /// Gets the navigation node for the target node id
                /// </summary>
                /// <param name="nodeIds">The node Id to get the target node</param>
                /// <returns>The navigation node</returns>
                ValueTask<ApiResponse<Dictionary<int, INavigationNode>>> GetNodesById(int[] nodeIds);

                /// <summary>
                /// Get the complete navigation(child, siblings, parents) on a node level for a given path
                /// </summary>
                /// <param name="path">The typed path to get the navigation result from</param>
                /// <param name="nodeTypes">Which types of nodes that should be included. If this parameter is not
                /// provided or less than 0, this parameter will be ignored </param>
                /// <param name="publishingAppId">Optional. The publishing app whose tree the path is looked up in</param>
                /// <returns>
                /// The final navigation tree result
                /// </returns>
                ValueTask<ApiResponse<NavigationResult>> GetNavigationTreeAsync(string path, int nodeTypes = -1, Guid? publishingAppId = null);

                /// <summary>
                /// Get the complete navigation(child, siblings, parents) on a node level for a given id
                /// </summary>
                /// <param name="nodeId">The id of the navigation node to get the navigation result from</param>
                /// <param name="nodeTypes">Which types of nodes that should be included. If this parameter is not
                /// provided or less than 0, this parameter will be ignored </param>
                /// <returns>
                /// The final navigation tree result
                /// </returns>
                ValueTask<ApiResponse<NavigationResult>> GetNavigationTreeAsync(int nodeId, int nodeTypes = -1);

                /// <summary>
                /// Crawls through all navigation nodes of the navigation table to get all nodes that point to the given (private) pageIds.
                /// </summary>
                /// <param name="pageIds">Private page ids to search matching navigation nodes for</param>
                /// <param name="nodeTypes">Which types of nodes that should be included. If this parameter is not
                /// provided or less than 0, this parameter will be ignored </param>
                /// <returns>Dictionary with the key being the Page Id and the value is a list of page navigation nodes corresponding to that</returns>
                ValueTask<ApiResponse<Dictionary<PageId, IList<IPageNavigationNode>>>> GetPageNavigationNodesAsync(PageId[] pageIds, int nodeTypes = -1);
                
                /// <summary>
                /// Delete a navigation link node based on navigation node id
                /// </summary>
                /// <param name="id">navigation node id to delete navigaiton link node on</param>
                /// <returns>ApiResponse object back, notifying if the delete was successful or not</returns>
                ValueTask<ApiResponse> DeleteLinkNavigationNodeAsync(int id);
            }

            /// <summary>
            /// Contains the routes to the navigation controller and methods
            /// </summary>
            public static class Routes
            {
                /// <summary>
                /// Every navigation route is built from this base, so changing it moves all of them
                /// together. The constants are compile-time values, so any assembly that uses them
                /// must be rebuilt to pick up a change.
                /// </summary>
                public const string BaseRoute                               = "api/navigation";

                /// <summary>
                /// Node creation posts to the bare base route. Update, move and the read routes
                /// each take their own suffix.
                /// </summary>
                public const string CreatenNode                             = BaseRoute;
                /// <summary>
                /// Update is a separate suffix from create, even though both send a node body, so
                /// the two requests never share a path.
                /// </summary>
                public const string UpdateNode                              = BaseRoute + "/update";
                /// <summary>
                /// This route serves the single-node move, which is checked before anything is done
                /// and returns a MoveNavigationNodeResult.
                /// </summary>
                public const string MoveNode                                = BaseRoute + "/move";
                /// <summary>
                /// The page collection move keeps its own route, apart from the single-node move,
                /// because it returns a different result type.
                /// </summary>
                public const string MovePageCollection                      = BaseRoute + "/movepagecoll";
                /// <summary>
                /// The validate route carries the same checks as the collection move but moves
                /// nothing, so a caller can show the conflicts before it commits.
                /// </summary>
                public const string ValidateMovingPageCollection            = BaseRoute + "/validatemovepagecoll";
                /// <summary>
                /// This route serves GetParentNodesAsync, which returns the ancestors of a node up
                /// to the root.
                /// </summary>
                public const string GetParentNodes                          = BaseRoute + "/parents";
                /// <summary>
                /// This route serves GetChildrenAsync, which returns an empty list rather than null
                /// when a node has no children.
                /// </summary>
                public const string GetChildrenNodes                        = BaseRoute + "/children";
                /// <summary>
                /// This is a children route scoped to publishing apps. The Interface above has no
                /// method for it.
                /// </summary>
                public const string GetPublishingAppChildrenNodes           = BaseRoute + "/publishingapp/children";
                /// <summary>
                /// This route is for the children of a single mega menu. Keep it distinct from the
                /// plural route GetMegamenusChildrenNodes.
                /// </summary>
                public const string GetMegamenuChildrenNodes                = BaseRoute + "/megamenu/children";
                /// <summary>
                /// This route serves GetNodesById, which returns a dictionary keyed by node id.
                /// </summary>
                public const string GetNodesById                            = BaseRoute + "/nodes/byids";
                /// <summary>
                /// There are two tree routes because GetNavigationTreeAsync is overloaded on a
                /// string path and an int id, and each overload needs its own path.
                /// </summary>
                public const string GetNavigationResultByPath               = BaseRoute + "/tree/bypath";
                public const string GetNavigationResultById                 = BaseRoute + "/tree/byid";
                /// <summary>
                /// This route serves GetPageNavigationNodesAsync, which looks up nodes by private
                /// page id.
                /// </summary>
                public const string GetPageNavigationNodesById              = BaseRoute + "/pagenodes/byids";
                /// <summary>
                /// Only link nodes are deleted through this route, which matches
                /// DeleteLinkNavigationNodeAsync.
                /// </summary>
                public const string DeleteLinkNode                          = BaseRoute + "/linknode";
                /// <summary>
                /// This is the plural "megamenus" route, which differs from GetMegamenuChildrenNodes
                /// by a single letter. Don't merge the two.
                /// </summary>
                public const string GetMegamenusChildrenNodes               = BaseRoute + "/megamenus/children";
            }
        }
    }
}
