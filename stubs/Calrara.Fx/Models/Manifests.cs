// Stand-in for the Calrara Fx platform: the icon model that the WCM client only carries along.
namespace Calrara.Fx.Models.Manifests;

/// <summary>
/// An icon; the stand-in knows none of its fields.
/// </summary>
public class IconBase
{
}
