// Stand-in for the Calrara Fx platform: the layout model that pages and page types carry.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calrara.Fx.Models.Layouts;

/// <summary>
/// A layout. Only its Definition is typed; other JSON members are kept in Data and written back out
/// unchanged.
/// </summary>
public class Layout
{
    public LayoutDefinition Definition { get; set; } = new LayoutDefinition();

    [JsonExtensionData]
    public IDictionary<string, JToken> Data { get; set; } = new Dictionary<string, JToken>();
}

/// <summary>
/// What a layout is made of. OwnerLayoutId is the id of the layout this one comes from.
/// </summary>
public class LayoutDefinition
{
    public Guid? OwnerLayoutId { get; set; }
}
