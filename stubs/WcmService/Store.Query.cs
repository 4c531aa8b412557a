// Stand-in for the WCM web service: page queries on the columns their filters were resolved to.
using Calrara.Fx.Queries;
using Calrara.WebContentManagement.Models.Pages;
using Newtonsoft.Json.Linq;
using PagePropertyNames = Calrara.WebContentManagement.Fx.Constants.Queries.PagePropertyNames;

namespace Calrara.WcmService;

public partial class Store
{
    /// <summary>
    /// The stored pages that match every filter of the query, by id.
    /// </summary>
    public List<Page> QueryPages(BatchQueryPages query)
    {
        return Pages.Values.Where(p => query.Filters.All(f => Matches(p, f))).OrderBy(p => (int)p.Id).ToList();
    }

    private bool Matches(Page page, QueryFilter filter)
    {
        if (filter is ConditionExpressionFilter expression)
        {
            return expression.MatchAny ? expression.Filters.Any(f => Matches(page, f)) : expression.Filters.All(f => Matches(page, f));
        }
        var column = ColumnOf(page, filter.Column ?? throw new RefusedException(400, $"The filter on '{filter.PropertyName}' names no column."));
        var value = filter.Value == null ? JValue.CreateNull() : JToken.FromObject(filter.Value);
        if (filter.Operator is QueryFilterOperator.In or QueryFilterOperator.NotIn)
        {
            var listed = value is JArray items ? items.Any(i => Compare(column, i) == 0) : throw new RefusedException(400, $"{filter.Operator} needs a list of values.");
            return listed == (filter.Operator == QueryFilterOperator.In);
        }
        var order = Compare(column, value);
        return filter.Operator switch
        {
            QueryFilterOperator.Equal => order == 0,
            QueryFilterOperator.NotEqual => order != 0,
            QueryFilterOperator.GreaterThan => order > 0,
            QueryFilterOperator.GreaterThanOrEqual => order >= 0,
            QueryFilterOperator.LessThan => order < 0,
            QueryFilterOperator.LessThanOrEqual => order <= 0,
            _ => column is JArray list ? list.Any(i => Compare(i, value) == 0)
                : column.Type == JTokenType.String && column.ToString().Contains(value.ToString(), StringComparison.OrdinalIgnoreCase)
        };
    }

    /// <summary>
    /// A page's value in a column: its creator, creation time, page collection (the nearest page
    /// collection above it), publishing app, url segment, or "EP_" and a property of its page data.
    /// </summary>
    private JToken ColumnOf(Page page, string column)
    {
        object value = column switch
        {
            "PCreatedBy" => page.CreatedBy,
            "PCreatedAt" => page.CreatedAt,
            PagePropertyNames.PageCollectionId => CollectionAbove(page),
            PagePropertyNames.PublishingAppId => page.PublishingAppId,
            PagePropertyNames.PUrlSegment => page.UrlSegment,
            _ when column.StartsWith("EP_") => page.PageData?.PropertyBag.FirstOrDefault(p => string.Equals(p.Key, column[3..], StringComparison.OrdinalIgnoreCase)).Value,
            _ => throw new RefusedException(400, $"Pages cannot be queried on the column '{column}'.")
        };
        return value == null ? JValue.CreateNull() : JToken.FromObject(value);
    }

    private int? CollectionAbove(Page page)
    {
        for (var parentId = page.ParentPageId; parentId != null; parentId = Pages[parentId].ParentPageId)
        {
            if (Pages[parentId].PageType == PageType.PageCollection)
            {
                return (int)parentId;
            }
        }
        return null;
    }

    /// <summary>
    /// Orders a column value against a filter value: as times, as numbers, else as text ignoring
    /// case; null when one is missing and the other not.
    /// </summary>
    private static int? Compare(JToken column, JToken value)
    {
        if (column.Type == JTokenType.Null || value.Type == JTokenType.Null)
        {
            return column.Type == value.Type ? 0 : null;
        }
        if (column.Type == JTokenType.Date || value.Type == JTokenType.Date)
        {
            return column.ToObject<DateTimeOffset>().CompareTo(value.ToObject<DateTimeOffset>());
        }
        if (column.Type is JTokenType.Integer or JTokenType.Float && value.Type is JTokenType.Integer or JTokenType.Float)
        {
            return column.Value<decimal>().CompareTo(value.Value<decimal>());
        }
        return string.Compare(column.ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase);
    }
}
