namespace Calrara.WebContentManagement.Models.PageHidden;

public class PageHiddenResponse
{
    public bool Success { get; set; }
}
