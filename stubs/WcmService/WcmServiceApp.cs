// Stand-in for the WCM web service: builds the app and maps every route the client library sends.
namespace Calrara.WcmService;

public static class WcmServiceApp
{
    /// <summary>
    /// The app with its routes and an empty store; --urls sets where it listens.
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var store = new Store();
        NavigationRoutes.Map(app, store);
        PageRoutes.Map(app, store);
        ChannelRoutes.Map(app, store);
        VariationRoutes.Map(app, store);
        PublishingSettingRoutes.Map(app, store);
        QueryRoutes.Map(app, store);
        SocialRoutes.Map(app, store);
        PermissionRoutes.Map(app, store);
        StatisticsRoutes.Map(app, store);
        TopicActivityRoutes.Map(app, store);
        return app;
    }
}
