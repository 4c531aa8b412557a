using Calrara.Fx.Models.Language;
using Calrara.Fx.Models.Manifests;
using Calrara.Fx.Models.TargetingFilter;
using Newtonsoft.Json;

namespace Calrara.WebContentManagement.Models.Variations;

/// <summary>
/// Id of a variation, equal by value; ToString gives the number.
/// </summary>
[JsonConverter(typeof(IntIdJsonConverter))]
public class VariationId : IntId
{
    public VariationId(int value) : base(value)
    {
    }

    public static explicit operator VariationId(int value) => new VariationId(value);

    public static explicit operator int(VariationId id) => id.Value;
}

/// <summary>
/// A variation of the pages of a publishing app, reached under its url segment.
/// </summary>
public class Variation
{
    public VariationId Id { get; set; }
    public Guid AppInstanceId { get; set; }
    public MultilingualString DisplayNames { get; set; }
    public string UrlSegment { get; set; }
    public TargetingFilterData TargetingFilterData { get; set; }
    public IconBase Icon { get; set; }
    public bool IsDefault { get; set; }
    public string Author { get; set; }
}

public class VariationCreationRequest
{
    public MultilingualString DisplayNames { get; set; }
    public string UrlSegment { get; set; }
    public TargetingFilterData TargetingFilterData { get; set; }
    public IconBase Icon { get; set; }
    public string Author { get; set; }
}
