// Stand-in for the Calrara Fx platform: what the platform knows about the current request scope.
using Calrara.Fx.Models.Identities;

namespace Calrara.Fx.Contexts.Scoped;

/// <summary>
/// One per scope. CurrentUser starts as the host configuration's current user and may be set per
/// scope; null means there is no current user.
/// </summary>
public interface ICalraraScopedContext
{
    UserIdentity CurrentUser { get; set; }
}

internal class CalraraScopedContext : ICalraraScopedContext
{
    public UserIdentity CurrentUser { get; set; }
}
