// Stand-in for the Calrara Fx platform: identities of users and services.
using System.ComponentModel;
using System.Globalization;

namespace Calrara.Fx.Models.Identities;

/// <summary>
/// An identity, e.g. "alice@contoso.com". It converts to and from string, ToString gives the value,
/// and in JSON it is a plain string (also as a dictionary key, through its TypeConverter).
/// </summary>
[TypeConverter(typeof(IdentityTypeConverter))]
public class Identity
{
    public Identity(string value)
    {
        Value = value ?? throw new ArgumentNullException(nameof(value));
    }

    public string Value { get; }

    public override string ToString()
    {
        return Value;
    }

    public static implicit operator string(Identity identity)
    {
        return identity?.Value;
    }

    public static implicit operator Identity(string value)
    {
        return value is null ? null : new Identity(value);
    }
}

/// <summary>
/// The identity of a user. Behaves as Identity, and converts from string to UserIdentity.
/// </summary>
public class UserIdentity : Identity
{
    public UserIdentity(string value)
        : base(value)
    {
    }

    public static implicit operator UserIdentity(string value)
    {
        return value is null ? null : new UserIdentity(value);
    }
}

/// <summary>
/// Converts between string and Identity; Newtonsoft uses it for values and dictionary keys.
/// </summary>
public class IdentityTypeConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return value is string text ? new Identity(text) : base.ConvertFrom(context, culture, value);
    }
}
