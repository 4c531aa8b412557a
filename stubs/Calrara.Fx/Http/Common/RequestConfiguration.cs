// Stand-in for the Calrara Fx platform: what a request configuration adds to a request.
using System.Collections;

namespace Calrara.Fx.Http.Common.RequestConfiguration;

/// <summary>
/// Query parameters and headers to put on a request. Merge one into another with Add (namespace
/// Calrara.Fx.Http.Preconfigured.Extensions).
/// </summary>
public class HttpRequestConfiguration
{
    public HttpRequestConfigurationQueryParameters QueryParameters { get; } = new HttpRequestConfigurationQueryParameters();

    /// <summary>
    /// Header name to value; names are case-insensitive.
    /// </summary>
    public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
}

/// <summary>
/// Ordered query parameters, filled with a collection initializer or Add. Keys are
/// case-insensitive: adding a key again replaces its value in place. A null value is not added, so
/// the parameter is not sent.
/// </summary>
public class HttpRequestConfigurationQueryParameters : IEnumerable<KeyValuePair<string, string>>
{
    private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

    public int Count => _parameters.Count;

    public void Add(string key, string value)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);
        if (value is null)
        {
            return;
        }
        var index = IndexOf(key);
        if (index >= 0)
        {
            _parameters[index] = new KeyValuePair<string, string>(key, value);
        }
        else
        {
            _parameters.Add(new KeyValuePair<string, string>(key, value));
        }
    }

    /// <summary>
    /// Adds the pair only when <paramref name="add"/> is true.
    /// </summary>
    public void Add(string key, string value, bool add)
    {
        if (add)
        {
            Add(key, value);
        }
    }

    /// <summary>
    /// Adds (or replaces) every pair of <paramref name="other"/>, in its order.
    /// </summary>
    public void Add(HttpRequestConfigurationQueryParameters other)
    {
        if (other is null)
        {
            return;
        }
        foreach (var pair in other)
        {
            Add(pair.Key, pair.Value);
        }
    }

    public bool Remove(string key)
    {
        var index = IndexOf(key);
        if (index < 0)
        {
            return false;
        }
        _parameters.RemoveAt(index);
        return true;
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
        return _parameters.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private int IndexOf(string key)
    {
        return _parameters.FindIndex(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
    }
}
