// Stand-in for the Calrara Fx platform: queries with property filters, run together in one batch.
using Calrara.Fx.EnterpriseProperties;
using Calrara.Fx.Models.EnterpriseProperties;

namespace Calrara.Fx.Queries;

/// <summary>
/// How a filter compares a property with its Value. In and NotIn take a list as Value; Contains
/// tests for a substring (or, on a list property, an element).
/// </summary>
public enum QueryFilterOperator
{
    Equal,
    NotEqual,
    GreaterThan,
    GreaterThanOrEqual,
    LessThan,
    LessThanOrEqual,
    Contains,
    In,
    NotIn
}

/// <summary>
/// One condition of a query on the property PropertyName. Column is set when the batch runs: the
/// column the property resolves to (see QueryFilterResolver).
/// </summary>
public class QueryFilter
{
    public string PropertyName { get; set; }

    public QueryFilterOperator Operator { get; set; }

    public object Value { get; set; }

    public string Column { get; set; }
}

/// <summary>
/// A group of filters that must all match, or with MatchAny at least one. Its PropertyName is
/// "ConditionExpressionFilter", a name resolvers keep as it is; its own filters are resolved one by
/// one.
/// </summary>
public class ConditionExpressionFilter : QueryFilter
{
    public ConditionExpressionFilter()
    {
        PropertyName = nameof(ConditionExpressionFilter);
    }

    public bool MatchAny { get; set; }

    public IList<QueryFilter> Filters { get; set; } = new List<QueryFilter>();
}

/// <summary>
/// Base of a query that a batch query context runs: its filters, all of which must match.
/// </summary>
public abstract class CalraraQuery
{
    public IList<QueryFilter> Filters { get; set; } = new List<QueryFilter>();
}

/// <summary>
/// Resolves the property name of each filter to the column it reads. The default resolves a
/// defined enterprise property (matched on InternalName, ignoring case) to its computed column
/// (EnterprisePropertyHelper.GetDefaultComputedColumnName), a name in the column map to its mapped
/// column, and refuses any other name; subclasses change that by overriding GetFilterColumnName.
/// </summary>
public class QueryFilterResolver
{
    /// <param name="enterprisePropertyDefinitions">The properties filters may use.</param>
    /// <param name="columnMap">Property names that read a fixed column, mapped to that column; null
    /// for none.</param>
    public QueryFilterResolver(IList<EnterprisePropertyDefinition> enterprisePropertyDefinitions, IDictionary<string, string> columnMap)
    {
        EnterprisePropertyDefinitions = enterprisePropertyDefinitions ?? new List<EnterprisePropertyDefinition>();
        ColumnMap = columnMap ?? new Dictionary<string, string>();
    }

    protected IList<EnterprisePropertyDefinition> EnterprisePropertyDefinitions { get; }

    protected IDictionary<string, string> ColumnMap { get; }

    /// <summary>
    /// Sets Column on every filter, and on the filters inside each ConditionExpressionFilter.
    /// </summary>
    public void ResolveFilters(IEnumerable<QueryFilter> filters)
    {
        if (filters is null)
        {
            return;
        }
        foreach (var filter in filters)
        {
            if (filter is null)
            {
                throw new ArgumentException("A query holds a null filter.");
            }
            filter.Column = GetFilterColumnName(filter.PropertyName);
            if (filter is ConditionExpressionFilter expression)
            {
                ResolveFilters(expression.Filters);
            }
        }
    }

    protected virtual string GetFilterColumnName(string propertyName)
    {
        if (propertyName == nameof(ConditionExpressionFilter))
        {
            return propertyName;
        }
        if (propertyName is not null && ColumnMap.TryGetValue(propertyName, out var column))
        {
            return column;
        }
        var definition = EnterprisePropertyDefinitions.FirstOrDefault(d => string.Equals(d.InternalName, propertyName, StringComparison.OrdinalIgnoreCase));
        if (definition is null)
        {
            throw new ArgumentException($"No enterprise property is named '{propertyName}'.", nameof(propertyName));
        }
        return EnterprisePropertyHelper.GetDefaultComputedColumnName(definition.InternalName, null, null);
    }
}

/// <summary>
/// Collects queries and runs them together: AddQuery makes a query, adds it to the batch and hands
/// it back to be filled in; ExecuteAsync resolves every filter's column and sends the batch.
/// </summary>
public interface ICalraraBatchQueryContext<TQuery, TResult>
    where TQuery : CalraraQuery
{
    IReadOnlyList<TQuery> Queries { get; }

    TQuery AddQuery();

    ValueTask<TResult> ExecuteAsync();
}

/// <summary>
/// A batch query context: the factory makes queries, the resolver resolves their filters and the
/// executor sends the batch and gives its result.
/// </summary>
public class QueryContext<TQuery, TResult> : ICalraraBatchQueryContext<TQuery, TResult>
    where TQuery : CalraraQuery
{
    private readonly Func<List<TQuery>, ValueTask<TResult>> _executor;
    private readonly Func<TQuery> _queryFactory;
    private readonly QueryFilterResolver _filterResolver;
    private readonly List<TQuery> _queries = new List<TQuery>();

    public QueryContext(Func<List<TQuery>, ValueTask<TResult>> executor, Func<TQuery> queryFactory, QueryFilterResolver filterResolver)
    {
        _executor = executor ?? throw new ArgumentNullException(nameof(executor));
        _queryFactory = queryFactory ?? throw new ArgumentNullException(nameof(queryFactory));
        _filterResolver = filterResolver ?? throw new ArgumentNullException(nameof(filterResolver));
    }

    public IReadOnlyList<TQuery> Queries => _queries;

    public TQuery AddQuery()
    {
        var query = _queryFactory();
        _queries.Add(query);
        return query;
    }

    public async ValueTask<TResult> ExecuteAsync()
    {
        foreach (var query in _queries)
        {
            _filterResolver.ResolveFilters(query.Filters);
        }
        return await _executor(_queries.ToList());
    }
}
