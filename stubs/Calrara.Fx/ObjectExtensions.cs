// Stand-in for the Calrara Fx platform: the guard and test helpers that the WCM client calls on any value.
namespace Calrara;

/// <summary>
/// Small guard helpers, in the root namespace so that every Calrara caller sees them.
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// True when the value is null.
    /// </summary>
    public static bool IsNull<T>(this T value)
    {
        return value is null;
    }

    /// <summary>
    /// True when the value is not null.
    /// </summary>
    public static bool IsNotNull<T>(this T value)
    {
        return value is not null;
    }

    /// <summary>
    /// A Guid has no null, so the empty Guid counts as missing: throws ArgumentException with the
    /// message when the value is Guid.Empty.
    /// </summary>
    public static Guid IsNullThrow(this Guid value, string message)
    {
        if (value == Guid.Empty)
        {
            throw new ArgumentException(message);
        }
        return value;
    }

    /// <summary>
    /// Throws ArgumentNullException when the value is null and ArgumentException when it holds
    /// Guid.Empty.
    /// </summary>
    public static Guid? IsNullThrow(this Guid? value, string message)
    {
        if (!value.HasValue)
        {
            throw new ArgumentNullException(null, message);
        }
        value.Value.IsNullThrow(message);
        return value;
    }

    /// <summary>
    /// Throws ArgumentException with the message when the value equals <paramref name="throwWhen"/>;
    /// returns the value otherwise. <c>File.Exists(path).IsThrow(false, "...")</c> throws when the file
    /// is missing.
    /// </summary>
    public static bool IsThrow(this bool value, bool throwWhen, string message)
    {
        if (value == throwWhen)
        {
            throw new ArgumentException(message);
        }
        return value;
    }

    /// <summary>
    /// True when the value equals <paramref name="expected"/>: <c>list.Contains(x).Is(false)</c> reads
    /// "is not in the list".
    /// </summary>
    public static bool Is(this bool value, bool expected)
    {
        return value == expected;
    }
}
