/*
 * Registers the content-management context, the HTTP-backed services, a synchronized cache and the
 * service API client into the host's service collection. DoConfiguration passes a callback to
 * ConfigureServices, and the callback puts every registration inside RunOneTimeOnly. The client
 * factory collects all registered context request configurations, along with the credential and
 * WCM context-info configurations, from the provider that resolves it. The same configuration
 * object is returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.Fx.HostConfiguration;
using Calrara.WebContentManagement.Fx.Cache;
using Calrara.WebContentManagement.Fx.Contexts;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpRequestConfigurations;
using Calrara.WebContentManagement.Fx.Navigation;
using Calrara.WebContentManagement.Fx.Page;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Fx.Variation;

namespace Calrara.WebContentManagement.Fx.HostConfiguration
{
    internal class WcmFxConfiguration : IWcmFxConfigurationOptions
    {
        private List<Action<IServiceCollection>> OptionalServices { get; set; }
        private ICalraraNetStandardConfiguration Config { get; }
        public WcmFxConfiguration(ICalraraNetStandardConfiguration config)
        {
            OptionalServices = new List<Action<IServiceCollection>>();
            Config = config;
        }
        
        public void DefaultConfiguration()
        {
        }

        internal ICalraraNetStandardConfiguration DoConfiguration()
        {

            Config.ConfigureServices(services =>
            {
                // Registrations go through RunOneTimeOnly. Repeating AddScoped for one service
                // type would add extra descriptors, and the last one wins when a single instance
                // is resolved.
                Config.RunOneTimeOnly(() =>
                {
                    services.AddScoped<IWcmContext, WcmContext>();
                    // The provider is resolved through the scoped IWcmContext, so within one scope
                    // both interfaces give the same WcmContext instance, and values set through
                    // one are seen through the other. The as cast gives null if the registered
                    // context does not implement IWcmContextProvider.
                    services.AddScoped<IWcmContextProvider>(sp => sp.GetRequiredService<IWcmContext>() as IWcmContextProvider);
                    services.AddScoped<INavigationService, NavigationServiceOverHttp>();
                    services.AddScoped<IPageService, PageServiceOverHttp>();
                    services.AddScoped<IPageQueryService, PageQueryServiceOverHttp>();
                    services.AddScoped<IPageSocialService, PageSocialServiceOverHttp>();
                    services.AddScoped<IVariationsService, VariationsServiceOverHttp>();
                    services.AddScoped<IPagePermissionService, PagePermissionServiceOverHttp>();
                    services.AddScoped<Page.IPageStatisticsService, PageStatisticsServiceOverHttp>();
                    services.AddScoped<IChannelManagementService, ChannelManagementServiceOverHttp>();
                    services.AddScoped<IPublishingSettingService, PublishingSettingServiceOverHttp>();
                    services.AddScoped<ITopicActivityFxService, Topic.TopicActivityServiceOverHttp>();

                    // Registers the cache for this extension's Id constant.
                    services.AddSynchronizedCacheForExtension<WcmTargetedSynchronizedMemoryCache>(Constants.Extension.Id);

                    // Registers WcmContextInfo. The client factory below requests
                    // IHttpRequestConfiguration<WcmContextInfo>, which WcmContextInfo implements.
                    services.AddHttpClientConfiguration<WcmContextInfo>();
                    
                    // Builds WcmServiceApi on each resolution. ToList turns all registered async
                    // and sync context request configurations into lists. GetRequiredService
                    // throws if any of the other dependencies is not registered.
                    services.AddAsConfiguredHttpClient<WcmServiceApi>((sp) =>
                    {
                        var asyncContextConfigurations = sp.GetServices<IAsyncHttpCalraraContextRequestConfiguration>();
                        var contextConfigurations = sp.GetServices<IHttpCalraraContextRequestConfiguration>();
                        
                        return new WcmServiceApi(sp.GetRequiredService<Calrara.Fx.Http.Internal.HttpClientFactoryForCalraraServiceFunc>(), 
                            asyncContextConfigurations.ToList(), 
                            contextConfigurations.ToList(),
                            sp.GetRequiredService<IHttpRequestConfiguration<Calrara.Fx.Http.CalraraCurrentServiceCredentials>>(), 
                            sp.GetRequiredService<IHttpRequestConfiguration<IncludeUserCredentials>>(), 
                            sp.GetRequiredService<IHttpRequestConfiguration<WcmContextInfo>>(), 
                            sp.GetRequiredService<Calrara.Fx.Contexts.Scoped.ICalraraScopedContext>());
                    });
                });
            });
                
            // The services lambda above has only been handed to ConfigureServices at this point.
            // The configuration object is returned so the caller can keep using it.
            return Config;
        }
    }
}
