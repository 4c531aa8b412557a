// Stand-in for the WCM web service: the page permission routes (api/pagepermission...), answered by
// the one rule in Store.RolesOn.
using System.Reflection;
using Calrara.WebContentManagement.Fx;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Security;

namespace Calrara.WcmService;

public static class PermissionRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var roles = typeof(Constants.Security.Roles).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (string)f.GetValue(null)).ToList();

        // The body is the page written without type names; the rule reads the stored page it names.
        app.MapPost("api/pagepermission/getpermissions", async (HttpRequest request) =>
        {
            var page = await request.BodyAsync<Page>();
            return Wire.Answer(store, () =>
            {
                var held = Store.RolesOn(store.GetPage(page?.Id), request.RequireUser()).ToList();
                return roles.ToDictionary(role => role, held.Contains);
            });
        });

        app.MapPost("api/pagepermission/userauthorizedresources", async (HttpRequest request) =>
        {
            var appIds = await request.BodyAsync<List<Guid>>() ?? new List<Guid>();
            return Wire.Answer(store, () =>
            {
                var user = request.Query("userIdentity") ?? throw new RefusedException(400, "userIdentity is missing.");
                var rolesByApp = appIds.Distinct().ToDictionary(appId => appId,
                    appId => (IList<string>)store.Pages.Values.Where(p => p.PublishingAppId == appId).SelectMany(p => Store.RolesOn(p, user)).Distinct().ToList());
                return new UserAuthorizedResources() { UserIdentity = user, RolesByAppInstanceId = rolesByApp.Where(r => r.Value.Count > 0).ToDictionary() };
            });
        });
    }
}
