/*
 * Checks the fluent page builders end to end. Chains on PageCollectionBuilder and PageTypeBuilder
 * open nested layout and creation-option builders, Attach returns to the outer builder, and
 * AsCreationRequest turns the result into PageData plus a url segment. The first test reads every
 * set value back from that data, including the property bag keys the builders write. The second
 * test checks the builders' rules: a duplicate block property throws, repeated page types collapse
 * to one, bad layout sources throw, a given layout object is kept as is, and a repeated content
 * property keeps the first.
 */
using Calrara.Fx.Models.Language;
using Calrara.Fx.Models.Layouts;
using Calrara.WebContentManagement.Fx.Builders;
using Calrara.WebContentManagement.Fx.Builders.Extensions;
using Calrara.WebContentManagement.Models.CalraraWCMEnums;
using Calrara.WebContentManagement.Models.Pages;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

public class BuilderTests
{
    [Fact]
    public void ChainsGivePageDataAndCreationRequestsHoldingWhatWasSet()
    {
        var id = Guid.NewGuid();
        var block = Guid.NewGuid();
        var layoutId = Guid.NewGuid();
#pragma warning disable CS0612
        var collectionRequest = PageCollectionBuilder.Define().WithId(id).WithTitle("News")
            .WithContentBlockProperty(block, "hello")
            .WithLayout(layoutId).Attach()
            .WithActivityPoint(ActivityActionTypes.Comment, 5)
            .WithPageCreationOptions().WithAutoPublish().WithHideUrl().Attach()
            .AsCreationRequest("news", ChildStructureType.Hierarchical);
#pragma warning restore CS0612
        var collection = Assert.IsType<PageCollectionData>(collectionRequest.PageData);
        Assert.Equal("news", collectionRequest.UrlSegment);
        Assert.Equal("News", collection.Title);
        // WithId is not read back from a property of its own: the id lives in the property bag
        // under "uniqueId" and must be converted from its JSON token.
        Assert.Equal(id, collection.PropertyBag["uniqueId"].ToObject<Guid>());
        // A block property is keyed "blockprop-" followed by the block guid in lower case, so a
        // reader must build the same key to find it.
        Assert.Equal("hello", (string)collection.PropertyBag[$"blockprop-{block.ToString().ToLower()}"]);
        Assert.Equal(layoutId, collection.Layout.Definition.OwnerLayoutId);
        // Points per activity are indexed by the enum's int value: the Comment action set to 5 is
        // read back at index (int)ActivityActionTypes.Comment.
        Assert.Equal(5, collection.ActivityPointSettings.PointsPerActivity[(int)ActivityActionTypes.Comment]);
        Assert.True(collection.PageCreationSettings.AutoPublish);
        // WithHideUrl shows up as ShowUrl being false. There is no separate hide flag.
        Assert.False(collection.PageCreationSettings.ShowUrl);
        Assert.Equal(ChildStructureType.Hierarchical, collection.ChildStructureType);

        var typeId = Guid.NewGuid();
        // Unlike the collection, the page type is titled with a MultilingualString. Its layout
        // comes from a JSON string whose Definition.OwnerLayoutId carries the guid that is checked
        // after parsing.
        var typeRequest = PageTypeBuilder.Define().WithId(typeId)
            .WithTitle(new MultilingualString { { LanguageTag.English, "Article" } })
            .WithContentBlockProperty(block, "body")
            .WithLayoutFromJsonString("{\"Definition\":{\"OwnerLayoutId\":\"" + layoutId + "\"}}").Attach()
            .AsCreationRequest();
        var pageType = Assert.IsType<PageTypeData>(typeRequest.PageData);
        // No url segment is passed to this AsCreationRequest: the segment is derived from the id
        // as "pagetype-" followed by the guid, for example "pagetype-" plus typeId.
        Assert.Equal($"pagetype-{typeId}", typeRequest.UrlSegment);
        Assert.Equal("Article", pageType.Title[LanguageTag.English]);
        Assert.Equal("body", (string)pageType.PropertyBag[$"blockprop-{block.ToString().ToLower()}"]);
        Assert.Equal(layoutId, pageType.Layout.Definition.OwnerLayoutId);
    }

    [Fact]
    public void BuilderRulesHold()
    {
        var block = Guid.NewGuid();
        var collection = PageCollectionBuilder.Define().WithId(Guid.NewGuid()).WithTitle("News").WithBlockProperty(block, "a");
        // A second WithBlockProperty for a block id already present throws an ArgumentException or
        // a subtype, rather than overwriting "a" with "b".
        Assert.ThrowsAny<ArgumentException>(() => collection.WithBlockProperty(block, "b"));
        // Page type 7 is added twice and 8 once. The data holds [7, 8]: duplicates are dropped and
        // the order of first adding is kept.
        collection.WithAvailablePageType((PageId)7).WithAvailablePageType((PageId)7).WithAvailablePageType((PageId)8);
        Assert.Equal(new[] { 7, 8 }, collection.AsPageCollectionData().AvailablePageTypes);
        // An empty layout id is refused at once, on the WithLayout call itself.
        Assert.ThrowsAny<Exception>(() => collection.WithLayout(Guid.Empty));
        Assert.ThrowsAny<Exception>(() => collection.WithLayoutFromJsonFile("/no/such/layout.json"));
        var defined = new Layout { Definition = new LayoutDefinition { OwnerLayoutId = Guid.NewGuid() } };
        // WithLayoutFromDefinition keeps the very object it was given (Assert.Same), so later
        // changes to it show up in the built data.
        Assert.Same(defined, collection.WithLayoutFromDefinition(defined).Attach().AsPageCollectionData().Layout);

        var first = new PageTypePropertyInfo();
        // The content property "summary" is added twice. Unlike block properties this does not
        // throw, and the first PageTypePropertyInfo stays in place.
        var pageType = PageTypeBuilder.Define().WithId(Guid.NewGuid()).WithTitle(new MultilingualString())
            .WithContentProperty("summary", first)
            .WithContentProperty("summary", new PageTypePropertyInfo())
            .WithLayoutFromDefinition(defined).Attach()
            .AsPageTypeData();
        Assert.Same(first, pageType.AvailableContentProperties["summary"]);
        Assert.Same(defined, pageType.Layout);
    }
}
