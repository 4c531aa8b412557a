/*
 * Builds one batch of four page queries over a new page collection and a child page, and checks
 * what each query matches. Queries are added with AddQuery, their filters are set, and only then
 * does ExecuteAsync run. Results come back in the order the queries were added, each one a list of
 * pages. A second batch shows that a filter on an unsupported column makes the whole batch fail.
 */
using Calrara.Fx.Queries;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Pages;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using BuiltIn = Calrara.Fx.Constants.EnterpriseProperties.BuiltIn;

namespace Calrara.WebContentManagement.Fx.Tests;

[Collection("wcm")]
public class QueryTests
{
    private readonly WcmFixture _wcm;

    public QueryTests(WcmFixture wcm)
    {
        _wcm = wcm;
    }

    /// <summary>
    /// Filter builds a single filter and defaults to Equal when no operator is given.
    /// </summary>
    private static QueryFilter Filter(string propertyName, object value, QueryFilterOperator op = QueryFilterOperator.Equal)
    {
        return new QueryFilter() { PropertyName = propertyName, Value = value, Operator = op };
    }

    [Fact]
    public async Task BatchQueryGivesThePagesEachQueryMatches()
    {
        var appId = Guid.NewGuid();
        // The time is taken one second early so pages created right after still satisfy "created
        // at or after" despite small clock differences.
        var before = DateTimeOffset.UtcNow.AddSeconds(-1);
        using var scope = _wcm.Scope("alice");
        var pages = scope.ServiceProvider.GetRequiredService<IPageService>();
        var collection = await pages.CreatePageAsync(new PageCollectionData() { Title = "News" }, "news", new NavigationPosition() { PublishingAppId = appId });
        // Only the collection's position names appId. The first query still expects this child
        // page in the app, so it counts as part of the app through its parent node.
        var page = await pages.CreatePageAsync(new PageData() { PropertyBag = { ["summary"] = new JValue("Hello world") } }, "hello",
            new NavigationPosition() { Parent = collection.NavigationNode.Id });
        var inApp = Filter(Constants.Queries.PagePropertyNames.PublishingAppId, appId);

        var batch = await scope.ServiceProvider.GetRequiredService<IPageQueryService>().BuildBatchPageQueryAsync();
        var byHost = batch.AddQuery();
        // Pages made through this scope are expected under the host identity, not alice. The query
        // by "calrara-fx-host" returns both pages, and the one by "alice" returns none.
        byHost.Filters = new List<QueryFilter>() { inApp, Filter(BuiltIn.CreatedBy.InternalName, "calrara-fx-host"), Filter(BuiltIn.CreatedAt.InternalName, before, QueryFilterOperator.GreaterThanOrEqual) };
        batch.AddQuery().Filters = new List<QueryFilter>() { inApp, Filter(BuiltIn.CreatedBy.InternalName, "alice") };
        // Matches the collection's children whose summary contains "WORLD". "Hello world" is
        // expected to match, so Contains ignores case.
        batch.AddQuery().Filters = new List<QueryFilter>()
        {
            Filter(Constants.Queries.PagePropertyNames.PageCollectionId, (int)collection.PageId),
            Filter("summary", "WORLD", QueryFilterOperator.Contains)
        };
        // MatchAny turns the inner filters into an OR. The "news" segment matches the collection,
        // and "none" matches no summary, so only the collection is expected.
        batch.AddQuery().Filters = new List<QueryFilter>()
        {
            inApp,
            new ConditionExpressionFilter() { MatchAny = true, Filters = { Filter(Constants.Queries.PagePropertyNames.PUrlSegment, "news"), Filter("summary", "none") } }
        };
        var results = (await batch.ExecuteAsync()).Results;

        // After execution the built-in CreatedBy filter carries the column name "PCreatedBy".
        Assert.Equal("PCreatedBy", byHost.Filters[1].Column);
        // Expected per query, in order: both pages, nothing, the child page, and the collection.
        Assert.Equal(new[] { new[] { collection.PageId, page.PageId }, new PageId[0], new[] { page.PageId }, new[] { collection.PageId } },
            results.Select(r => r.Select(p => p.Id).ToArray()));

        // A new batch is needed because the first one has already run. A fresh query already has a
        // Filters list to add to.
        var unknownColumn = await scope.ServiceProvider.GetRequiredService<IPageQueryService>().BuildBatchPageQueryAsync();
        unknownColumn.AddQuery().Filters.Add(Filter(Constants.Queries.PagePropertyNames.PNavigationDepthLevel, 1));
        await Assert.ThrowsAsync<HttpRequestException>(async () => await unknownColumn.ExecuteAsync());
    }
}
