// Stand-in for the Calrara Fx platform: the targeting model that the WCM client only carries along.
namespace Calrara.Fx.Models.TargetingFilter;

/// <summary>
/// Targeting of a variation; the stand-in knows none of its fields.
/// </summary>
public class TargetingFilterData
{
}
