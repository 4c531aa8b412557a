// Stand-in for the WCM web service: the navigation routes (api/navigation...).
namespace Calrara.WcmService;

public static class NavigationRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
