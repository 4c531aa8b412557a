using Calrara.Fx.Contexts.Scoped;
using Calrara.Fx.HostConfiguration;
using Calrara.Fx.HostConfiguration.Extensions;
using Calrara.WcmService;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Calrara.WebContentManagement.Fx.Tests;

/// <summary>
/// Starts the WCM stand-in on 127.0.0.1 with a free port, and a host that loads the library
/// against it.
/// </summary>
public sealed class WcmFixture : IAsyncLifetime
{
    private WebApplication _service;

    public Uri Address { get; private set; }

    public IServiceProvider Services { get; private set; }

    public async Task InitializeAsync()
    {
        _service = WcmServiceApp.Create(new[] { "--urls", "http://127.0.0.1:0" });
        await _service.StartAsync();
        Address = new Uri(_service.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First());
        Services = NewHost().AddCalraraWcmFx().BuildServiceProvider();
    }

    /// <summary>
    /// A host configuration aimed at the stand-in, with alice as its current user.
    /// </summary>
    public CalraraNetStandardConfiguration NewHost()
    {
        return new CalraraNetStandardConfiguration()
            .SetServiceBaseAddress(Constants.WCMServices.WebApp.Id, Address)
            .WithCurrentUser("alice");
    }

    /// <summary>
    /// A request scope whose current user is the one given (none for null).
    /// </summary>
    public IServiceScope Scope(string user = "alice")
    {
        var scope = Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<ICalraraScopedContext>().CurrentUser = user;
        return scope;
    }

    public async Task DisposeAsync()
    {
        await _service.DisposeAsync();
    }
}

[CollectionDefinition("wcm")]
public class WcmCollection : ICollectionFixture<WcmFixture>
{
}
