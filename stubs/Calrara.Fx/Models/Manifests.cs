// Stand-in for the Calrara Fx platform: the icon model that the WCM client only carries along.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calrara.Fx.Models.Manifests;

/// <summary>
/// An icon. The stand-in does not know the icon fields: whatever JSON members it is given are kept
/// in Data and written back out unchanged.
/// </summary>
public class IconBase
{
    [JsonExtensionData]
    public IDictionary<string, JToken> Data { get; set; } = new Dictionary<string, JToken>();
}
