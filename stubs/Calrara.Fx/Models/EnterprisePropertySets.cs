// Stand-in for the Calrara Fx platform: named sets of enterprise properties.
using Calrara.Fx.Models.Language;
using ItemSettings = Calrara.Fx.Models.EnterpriseProperties.EnterprisePropertyItemSettings.EnterprisePropertyItemSettings;

namespace Calrara.Fx.Models.EnterprisePropertySets;

/// <summary>
/// A named set of enterprise properties.
/// </summary>
public class EnterprisePropertySet
{
    public Guid Id { get; set; }

    public MultilingualString Title { get; set; }

    public EnterprisePropertySetSettings Settings { get; set; }
}

/// <summary>
/// The properties of a set, in order.
/// </summary>
public class EnterprisePropertySetSettings
{
    public List<ItemSettings> Items { get; set; } = new List<ItemSettings>();
}
