// Stand-in for the Calrara Fx platform: enterprise property definitions.
using Calrara.Fx.Models.Language;

namespace Calrara.Fx.Models.EnterpriseProperties;

/// <summary>
/// A property that content can carry, e.g. "owcmpagesummary".
/// </summary>
public class EnterprisePropertyDefinition
{
    public Guid Id { get; set; }

    public string InternalName { get; set; }

    public MultilingualString Title { get; set; }

    public bool BuiltIn { get; set; }

    public Guid EnterprisePropertyDataTypeId { get; set; }

    public Guid EnterprisePropertyCategoryId { get; set; }

    public bool SPSearchable { get; set; }

    public ManagedPropertySettings ManagedPropertySettings { get; set; }
}

/// <summary>
/// The search index property a definition is mapped to.
/// </summary>
public class ManagedPropertySettings
{
    public string ManagedProperty { get; set; }

    public bool Retrievable { get; set; }

    public bool Queryable { get; set; }
}
