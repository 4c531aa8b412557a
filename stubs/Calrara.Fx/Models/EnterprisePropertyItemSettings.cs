// Stand-in for the Calrara Fx platform: settings of one property in an enterprise property set.
using Calrara.Fx.Models.Language;

namespace Calrara.Fx.Models.EnterpriseProperties.EnterprisePropertyItemSettings;

/// <summary>
/// How one property (Id) is used in a set.
/// </summary>
public class EnterprisePropertyItemSettings
{
    public Guid Id { get; set; }

    public bool Required { get; set; }

    public bool AllowMultipleValues { get; set; }

    public MultilingualString Description { get; set; }
}

/// <summary>
/// Settings of a person property in a set.
/// </summary>
public class EnterprisePropertyPersonItemSettings : EnterprisePropertyItemSettings
{
}

/// <summary>
/// Settings of a tags property in a set.
/// </summary>
public class EnterprisePropertyTagsItemSettings : EnterprisePropertyItemSettings
{
}
