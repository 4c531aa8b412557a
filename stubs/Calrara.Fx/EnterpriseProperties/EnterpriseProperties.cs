// Stand-in for the Calrara Fx platform: the enterprise property service and helper.
using Calrara.Fx.Models.EnterpriseProperties;

namespace Calrara.Fx.EnterpriseProperties;

/// <summary>
/// Gives the tenant's enterprise property definitions.
/// </summary>
public interface IEnterprisePropertyService
{
    /// <summary>
    /// All definitions, and the cache dependency key the result is kept under. The stand-in keeps no
    /// cache: <paramref name="bypassCache"/> changes nothing and DependsOn is
    /// <paramref name="dependsOnKey"/> handed back.
    /// </summary>
    ValueTask<(IList<EnterprisePropertyDefinition> Definitions, string DependsOn)> GetAllAsync(bool bypassCache, string dependsOnKey);
}

/// <summary>
/// Serves the definitions handed to the host configuration; each call gets its own list.
/// </summary>
internal class EnterprisePropertyService : IEnterprisePropertyService
{
    private readonly IReadOnlyList<EnterprisePropertyDefinition> _definitions;

    public EnterprisePropertyService(IEnumerable<EnterprisePropertyDefinition> definitions)
    {
        _definitions = definitions.ToList();
    }

    public ValueTask<(IList<EnterprisePropertyDefinition> Definitions, string DependsOn)> GetAllAsync(bool bypassCache, string dependsOnKey)
    {
        IList<EnterprisePropertyDefinition> copy = _definitions.ToList();
        return ValueTask.FromResult((copy, dependsOnKey));
    }
}

public static class EnterprisePropertyHelper
{
    /// <summary>
    /// Prefix of the computed column of an enterprise property when no other prefix is given.
    /// </summary>
    public const string DefaultComputedColumnPrefix = "EP_";

    /// <summary>
    /// The column a query filter on <paramref name="propertyName"/> reads. A name in
    /// <paramref name="specialPropertyNames"/> is a column of its own and stays as it is; any other
    /// property is an enterprise property whose column is the prefix followed by the name, e.g.
    /// "owcmpagesummary" gives "EP_owcmpagesummary". A null prefix means "EP_".
    /// </summary>
    public static string GetDefaultComputedColumnName(string propertyName, IList<string> specialPropertyNames, string columnPrefix)
    {
        if (string.IsNullOrWhiteSpace(propertyName))
        {
            throw new ArgumentException("A query filter needs a property name.", nameof(propertyName));
        }
        if (specialPropertyNames is not null && specialPropertyNames.Contains(propertyName))
        {
            return propertyName;
        }
        return (columnPrefix ?? DefaultComputedColumnPrefix) + propertyName;
    }
}
