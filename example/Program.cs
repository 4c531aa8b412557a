// The host's part: loads the WCM client library against the WCM service at the address given and
// creates a page collection, in the variation given as second argument when there is one.
using Calrara.Fx.HostConfiguration;
using Calrara.Fx.HostConfiguration.Extensions;
using Calrara.WebContentManagement.Fx;
using Calrara.WebContentManagement.Fx.Builders;
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.Variations;
using Microsoft.Extensions.DependencyInjection;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: Example <wcm service address> [variation id]");
    return 1;
}

var services = new CalraraNetStandardConfiguration()
    .SetServiceBaseAddress(Constants.WCMServices.WebApp.Id, new Uri(args[0]))
    .AddCalraraWcmFx()
    .BuildServiceProvider();

using var scope = services.CreateScope();
if (args.Length > 1)
{
    scope.ServiceProvider.GetRequiredService<IWcmContextProvider>().VariationId = (VariationId)int.Parse(args[1]);
}

var data = PageCollectionBuilder.Define().WithId(Guid.NewGuid()).WithTitle("News").AsPageCollectionData();
var created = await scope.ServiceProvider.GetRequiredService<IPageService>()
    .CreatePageAsync(data, $"news-{DateTime.UtcNow:yyyyMMddHHmmss}", new NavigationPosition());
Console.WriteLine($"page id: {created.PageId}, node id: {created.NavigationNode.Id}, url segment: {created.NavigationNode.UrlSegment}");
return 0;
