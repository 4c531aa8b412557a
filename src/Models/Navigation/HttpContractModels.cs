/*
 * Request bodies for navigation calls: create a node from its data at a position, move a node to a
 * new position, or move a page collection into another publishing app.
 */
using Calrara.WebContentManagement.Models.Navigation;

namespace Calrara.WebContentManagement.Models.Navigation.HttpContractModels;

public class CreateNavigationRequest
{
    public NavigationData NodeData { get; set; }
    public NavigationPosition Position { get; set; }
}

public class MoveRequest
{
    public INavigationNode Node { get; set; }
    public NavigationPosition NewPosition { get; set; }
}

public class MovePageCollRequest
{
    public int PageCollectionId { get; set; }
    public Guid TargetPublishingAppId { get; set; }
}
