using System.ComponentModel;
using System.Globalization;
using Newtonsoft.Json;

namespace Calrara.WebContentManagement.Models;

/// <summary>
/// Base of the int-backed ids: equal by value, written as the number in JSON, in query strings and
/// in dictionary keys.
/// </summary>
public abstract class IntId
{
    protected IntId(int value)
    {
        Value = value;
    }

    public int Value { get; }

    public override bool Equals(object obj) => obj is IntId other && other.GetType() == GetType() && other.Value == Value;

    public override int GetHashCode() => Value;

    public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
}

/// <summary>
/// Reads and writes an IntId as its number.
/// </summary>
public class IntIdJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => typeof(IntId).IsAssignableFrom(objectType);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        return reader.TokenType == JsonToken.Null ? null : Activator.CreateInstance(objectType, Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue(((IntId)value).Value);
    }
}

/// <summary>
/// Turns the number text of a dictionary key back into the id.
/// </summary>
public class IntIdTypeConverter<T> : TypeConverter where T : IntId
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return Activator.CreateInstance(typeof(T), int.Parse((string)value, CultureInfo.InvariantCulture));
    }
}
