using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.CalraraWCMEnums;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// Update and move take nodes fetched from the service API; nodeTypes set to -1 applies no
    /// filter.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Creates a navigation node
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="nodeData">Data for the node</param>
        /// <param name="position">Position in navigation tree to create the node</param>
        /// <returns>The created navigation node</returns>
        ValueTask<NavigationNode<T>> CreateAsync<T>(T nodeData, NavigationPosition position) where T : NavigationData;

        /// <summary>
        /// Creates a page navigation node
        /// </summary>
        /// <param name="nodeData">Data for the node</param>
        /// <param name="position">Position in navigation tree to create the node</param>
        /// <returns>The created navigation node</returns>
        ValueTask<PageNavigationNode<PlainPageNavigationData>> CreateAsync(PlainPageNavigationData nodeData, NavigationPosition position);

        /// <summary>
        /// Creates a plain page collection navigation node
        /// </summary>
        /// <param name="nodeData">Data for the node</param>
        /// <param name="position">Position in navigation tree to create the node</param>
        /// <returns>The created navigation node</returns>
        ValueTask<PageCollectionNavigationNode<PageCollectionNavigationData>> CreateAsync(PageCollectionNavigationData nodeData, NavigationPosition position);

        /// <summary>
        /// Creates a page type node
        /// </summary>
        /// <param name="nodeData">Data for the page type</param>
        /// <param name="position">Position to create the page type</param>
        /// <returns>The created navigation node</returns>
        ValueTask<PageTypeNavigationNode<PageTypeNavigationData>> CreateAsync(PageTypeNavigationData nodeData, NavigationPosition position);

        /// <summary>
        /// Updates a navigation node
        /// </summary>
        /// <param name="nodeToUpdate">The node to update. Must be fetched from the target service API</param>
        /// <returns>The node that has been updated</returns>
        ValueTask<INavigationNode> UpdateNodeDataAsync(INavigationNode nodeToUpdate);

        /// <summary>
        /// Move a navigation node to a new position in the navigation tree
        /// </summary>
        /// <param name="node">Node to move. Must be fetched from the target service API</param>
        /// <param name="newPosition">Positional information in navigation tree to move the node to</param>
        /// <returns>The move operation result</returns>
        ValueTask<MoveNavigationNodeResult> MoveAsync(INavigationNode node, NavigationPosition newPosition);

        /// <summary>
        /// Move page collection and all nested data to a new publishing app
        /// </summary>
        /// <param name="pageCollectionId">Id of the page collection node to move</param>
        /// <param name="targetPublishingAppId">Id of target publishing app </param>
        ValueTask<MovePageCollectionResult> MovePageCollectionAsync(int pageCollectionId, Guid targetPublishingAppId);

        /// <summary>
        /// Validate that the moving of a page collection to target publishing app will be successful 
        /// </summary>
        /// <param name="pageCollectionId">Id of the page collection node to move</param>
        /// <param name="targetPublishingAppId">Id of target publishing app </param>
        ValueTask<MovePageCollectionValidationResult> ValidateMovingPageCollectionAsync(int pageCollectionId, Guid targetPublishingAppId);

        /// <summary>
        /// Get parent navigation nodes of a node
        /// </summary>
        /// <param name="node">Node to get parents of</param>
        /// <param name="nodeTypes">Optional. Filters the node types to get as detailed in NavigationNodeTypes enmurations</param>
        /// <returns>A flat list of parent nodes</returns>
        ValueTask<IList<INavigationNode>> GetParentNodesAsync(INavigationNode node, int nodeTypes = -1);

        /// <summary>
        /// Gets children nodes
        /// </summary>
        /// <param name="node">Node to get children of</param>
        /// <param name="nodeTypes">Optional. Filters the node types to get as detailed in NavigationNodeTypes enmurations</param>
        /// <param name="depth">Optional. Defines how many levels of children to get</param>
        /// <returns>Children node</returns>
        ValueTask<IList<INavigationNode>> GetChildrenAsync(INavigationNode node, int nodeTypes = -1, int depth = 1);

        /// <summary>
        /// Gets children of the publishing app root node
        /// </summary>
        /// <param name="publishingAppId">Publishing app id</param>
        /// <param name="nodeTypes">Optional. Filters the node types to get as detailed in NavigationNodeTypes enmurations</param>
        /// <param name="depth">Optional. Defines how many levels of children to get</param>
        /// <returns>Children node</returns>
        ValueTask<IList<INavigationNode>> GetChildrenAsyncFromPublishingApp(Guid publishingAppId, int nodeTypes = -1, int depth = 1);

        /// <summary>
        /// Get nodes with ids
        /// </summary>
        ValueTask<Dictionary<int, INavigationNode>> GetNodesById(params int[] nodeIds);

        /// <summary>
        /// Get the root navigation tree
        /// </summary>
        /// <param name="path">Path to root, either a page path or a site path.</param>
        /// <param name="nodeTypes">Optional. Filters the node types to get as detailed in NavigationNodeTypes enmurations</param>
        /// <param name="publishingAppId">Optional. Get the root tree for the publishing app with specified id</param>
        /// <returns>Returned navigation result for read functionality</returns>
        ValueTask<NavigationResult> GetNavigationTreeAsync(string path, int nodeTypes = -1, Guid? publishingAppId = null);

        /// <summary>
        /// Get page navigation nodes related to pageIds
        /// </summary>
        /// <param name="nodeTypes">Optional. Filters the node types to get as detailed in NavigationNodeTypes enmurations</param>
        /// <param name="pageIds">The pageids to get page navigation nodes for</param>
        /// <returns> Returns a dictionary with requested page navigation nodes for pageIds. Note that missing page navigation nodes could occur</returns>
        ValueTask<Dictionary<PageId, IList<IPageNavigationNode>>> GetPageNavigationNodesAsync(int nodeTypes = -1, params PageId[] pageIds);

        /// <summary>
        /// Get the navigation node tree from node as root
        /// </summary>
        /// <param name="nodeId"> The selected node that is to be traversed as root</param>
        /// <param name="nodeTypes">Optional. Filters the node types to get as detailed in NavigationNodeTypes enmurations</param>
        /// <returns>Returned navigation result for read functionality</returns>
        ValueTask<NavigationResult> GetNavigationTreeAsync(int nodeId, int nodeTypes = -1);

        /// <summary>
        /// Takes the id of a link node; the other node kinds have no delete method here.
        /// </summary>
        ValueTask DeleteLinkNavigationNodeAsync(int linkNodeId);
    }
}
