/*
 * Request bodies for creating a page together with its navigation node at a url segment and
 * position, and for creating a page as a variation of an original page.
 */
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WebContentManagement.Models.Pages.HttpContractModels;

public class PageWithNavigationCreationRequest
{
    public PageData PageData { get; set; }
    public string UrlSegment { get; set; }
    public NavigationPosition Position { get; set; }
}

public class VariationPageCreationRequest
{
    public PageData PageData { get; set; }
    public PageId OriginalPageId { get; set; }
    public VariationId VariationId { get; set; }
}
