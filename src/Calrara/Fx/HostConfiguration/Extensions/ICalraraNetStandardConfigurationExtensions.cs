using System;
using Calrara.WebContentManagement.Fx.HostConfiguration;

namespace Calrara.Fx.HostConfiguration.Extensions
{
    public static class ICalraraNetStandardConfigurationExtensions
    {
        public static T AddCalraraWcmFx<T>(this T calraraNetStandardConfiguration, Action<IWcmFxConfigurationOptions> options = null) where T : ICalraraNetStandardConfiguration
        {
            var wcmConfiguration = new WcmFxConfiguration(calraraNetStandardConfiguration);

            // Defaults apply only when no options are passed; supplied options replace them
            // entirely.
            if (options.IsNotNull())
            {
                options.Invoke(wcmConfiguration);
            }
            else
            {
                wcmConfiguration.DefaultConfiguration();
            }

            // The cast compiles for any T but throws InvalidCastException at runtime if
            // DoConfiguration returns something that is not T.
            return (T)wcmConfiguration.DoConfiguration();

        }
    }
}
