/*
 * Contract for applying a default configuration.
 */
namespace Calrara.WebContentManagement.Fx.HostConfiguration
{
    public interface IWcmFxConfigurationOptions
    {
        void DefaultConfiguration();
    }
}
