// Stand-in for the Calrara Fx platform: the targeting model that the WCM client only carries along.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calrara.Fx.Models.TargetingFilter;

/// <summary>
/// Targeting of a variation. The stand-in does not know the filter fields: whatever JSON members it
/// is given are kept in Data and written back out unchanged.
/// </summary>
public class TargetingFilterData
{
    [JsonExtensionData]
    public IDictionary<string, JToken> Data { get; set; } = new Dictionary<string, JToken>();
}
