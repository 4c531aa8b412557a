namespace Calrara.WebContentManagement.Models.PagePermission;

public class PagePermissionResponse
{
    public bool Success { get; set; }
}
