/*
 * Declares a memory cache type that adds no members to its base class.
 */
using Calrara.Fx.Caching;

namespace Calrara.WebContentManagement.Fx.Cache
{
    public class WcmTargetedSynchronizedMemoryCache : ExtensionTargetedCalraraSynchronizedMemoryCache
    {
    }
}
