using Calrara.Fx.EnterpriseProperties;
using Calrara.Fx.Models.EnterpriseProperties;
using BuiltIn = Calrara.Fx.Constants.EnterpriseProperties.BuiltIn;
using System.Collections.Generic;

namespace Calrara.WebContentManagement.Fx;

/// <summary>
/// Inherits from shared library's query filter resolver for use in wcm service,
/// as enterprise property columns need to be resolved differently
/// </summary>
public class QueryFilterResolver : global::Calrara.Fx.Queries.QueryFilterResolver
{
    /// <summary>
    /// Passes null as the second base argument.
    /// </summary>
    public QueryFilterResolver(
        IList<EnterprisePropertyDefinition> enterprisePropertyDefinitions)
        : base(enterprisePropertyDefinitions, null)
    {
    }

    /// <summary>
    /// Overrides default resolving for custom and wcm built-in properties
    /// </summary>
    protected override string GetFilterColumnName(string propertyName)
    {
        // CreatedAt and CreatedBy map to the wcm page columns. All other properties use the
        // default computed column name with the wcm special property names.
        if (propertyName == BuiltIn.CreatedAt.InternalName)
            return Constants.Queries.PagePropertyNames.CreatedAt;
        else if (propertyName == BuiltIn.CreatedBy.InternalName)
            return Constants.Queries.PagePropertyNames.CreatedBy;

        return EnterprisePropertyHelper.GetDefaultComputedColumnName(propertyName, Constants.Queries.SpecialPropertyNames.Items, null);
    }
}
