// Stand-in for the Calrara Fx platform: merging request configurations.
using Calrara.Fx.Http.Common.RequestConfiguration;

namespace Calrara.Fx.Http.Preconfigured.Extensions;

public static class HttpRequestConfigurationExtensions
{
    /// <summary>
    /// Merges <paramref name="other"/> into <paramref name="target"/> (its query parameters and
    /// headers replace those of the same name) and returns <paramref name="target"/>. A null
    /// <paramref name="other"/> adds nothing.
    /// </summary>
    public static HttpRequestConfiguration Add(this HttpRequestConfiguration target, HttpRequestConfiguration other)
    {
        ArgumentNullException.ThrowIfNull(target);
        if (other is null)
        {
            return target;
        }
        target.QueryParameters.Add(other.QueryParameters);
        foreach (var header in other.Headers)
        {
            target.Headers[header.Key] = header.Value;
        }
        return target;
    }

    /// <summary>
    /// Takes out of <paramref name="target"/> every query parameter and header that
    /// <paramref name="other"/> names, whatever its value, and returns <paramref name="target"/>.
    /// </summary>
    internal static HttpRequestConfiguration Remove(this HttpRequestConfiguration target, HttpRequestConfiguration other)
    {
        if (other is null)
        {
            return target;
        }
        foreach (var parameter in other.QueryParameters)
        {
            target.QueryParameters.Remove(parameter.Key);
        }
        foreach (var header in other.Headers)
        {
            target.Headers.Remove(header.Key);
        }
        return target;
    }
}
