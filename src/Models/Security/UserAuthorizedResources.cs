namespace Calrara.WebContentManagement.Models.Security;

/// <summary>
/// The roles a user holds, per app instance.
/// </summary>
public class UserAuthorizedResources
{
    public string UserIdentity { get; set; }
    public Dictionary<Guid, IList<string>> RolesByAppInstanceId { get; set; } = new Dictionary<Guid, IList<string>>();
}
