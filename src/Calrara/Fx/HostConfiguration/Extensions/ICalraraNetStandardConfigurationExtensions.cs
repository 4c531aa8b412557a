using System;
using Calrara.WebContentManagement.Fx.HostConfiguration;

namespace Calrara.Fx.HostConfiguration.Extensions
{
    public static class ICalraraNetStandardConfigurationExtensions
    {
        public static T AddCalraraWcmFx<T>(this T calraraNetStandardConfiguration, Action<IWcmFxConfigurationOptions> options = null) where T : ICalraraNetStandardConfiguration
        {
            var wcmConfiguration = new WcmFxConfiguration((ICalraraNetStandardConfiguration)calraraNetStandardConfiguration);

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

            // The double cast compiles for any T but throws InvalidCastException at runtime if
            // DoConfiguration returns something that is not T.
            return (T)(object)wcmConfiguration.DoConfiguration();

        }
    }
}
