// Stand-in for the Calrara Fx platform: categories that group enterprise properties.
using Calrara.Fx.Models.Language;

namespace Calrara.Fx.Models.EnterprisePropertyCategories;

/// <summary>
/// A group of enterprise properties owned by one Calrara service; categories sort by Order.
/// </summary>
public class EnterprisePropertyCategory
{
    public Guid Id { get; set; }

    public MultilingualString Title { get; set; }

    public bool BuiltIn { get; set; }

    public int Order { get; set; }

    public Guid CalraraServiceId { get; set; }
}
