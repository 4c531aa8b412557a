// Stand-in for the Calrara Fx platform: the cache type an extension registers for itself.
namespace Calrara.Fx.Caching;

/// <summary>
/// The cache that belongs to one extension; an extension derives its own type from it and
/// registers it with AddSynchronizedCacheForExtension.
/// </summary>
public class ExtensionTargetedCalraraSynchronizedMemoryCache
{
}
