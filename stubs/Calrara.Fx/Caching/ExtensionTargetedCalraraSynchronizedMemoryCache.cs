// Stand-in for the Calrara Fx platform: the in-memory cache an extension registers for itself.
using System.Collections.Concurrent;

namespace Calrara.Fx.Caching;

/// <summary>
/// A thread-safe in-memory cache that belongs to one extension (ExtensionId); an extension derives
/// its own type from it and registers it with AddSynchronizedCacheForExtension.
/// </summary>
public class ExtensionTargetedCalraraSynchronizedMemoryCache
{
    private readonly ConcurrentDictionary<string, object> _entries = new ConcurrentDictionary<string, object>(StringComparer.Ordinal);

    /// <summary>
    /// The extension the entries belong to; set when the cache is registered.
    /// </summary>
    public Guid ExtensionId { get; internal set; }

    public void Set(string key, object value)
    {
        _entries[key] = value;
    }

    public bool TryGet<T>(string key, out T value)
    {
        if (_entries.TryGetValue(key, out var entry) && entry is T typed)
        {
            value = typed;
            return true;
        }
        value = default;
        return false;
    }

    public bool Remove(string key)
    {
        return _entries.TryRemove(key, out _);
    }
}
