// Stand-in for the Calrara Fx platform: how a service client gets an HttpClient for a Calrara service.
using Calrara.Fx.Models.Exceptions;

namespace Calrara.Fx.Http.Internal;

/// <summary>
/// Gives a new HttpClient whose BaseAddress is the address the host configuration set for the
/// Calrara service <paramref name="calraraServiceId"/>; throws CalraraServiceNotConfiguredException
/// when none is set. The caller owns (and disposes) the client; the connections behind it are
/// shared.
/// </summary>
public delegate HttpClient HttpClientFactoryForCalraraServiceFunc(Guid calraraServiceId);

/// <summary>
/// Holds the service addresses and the one connection handler the clients share; disposed with the
/// service provider.
/// </summary>
internal sealed class CalraraServiceHttpClientFactory : IDisposable
{
    private readonly IReadOnlyDictionary<Guid, Uri> _baseAddresses;
    private readonly SocketsHttpHandler _handler = new SocketsHttpHandler();

    public CalraraServiceHttpClientFactory(IReadOnlyDictionary<Guid, Uri> baseAddresses)
    {
        _baseAddresses = baseAddresses;
    }

    public HttpClient Create(Guid calraraServiceId)
    {
        if (!_baseAddresses.TryGetValue(calraraServiceId, out var baseAddress))
        {
            throw new CalraraServiceNotConfiguredException(calraraServiceId);
        }
        return new HttpClient(_handler, disposeHandler: false) { BaseAddress = baseAddress };
    }

    public void Dispose()
    {
        _handler.Dispose();
    }
}
