// Stand-in for the Calrara Fx platform: the platform's own exceptions.
namespace Calrara.Fx.Models.Exceptions;

/// <summary>
/// Thrown when a Calrara service is called that the host configuration has no address for.
/// </summary>
public class CalraraServiceNotConfiguredException : InvalidOperationException
{
    public CalraraServiceNotConfiguredException(Guid calraraServiceId)
        : base($"No base address is set for the Calrara service {calraraServiceId}; set it with SetServiceBaseAddress on the host configuration.")
    {
        CalraraServiceId = calraraServiceId;
    }

    public Guid CalraraServiceId { get; }
}
