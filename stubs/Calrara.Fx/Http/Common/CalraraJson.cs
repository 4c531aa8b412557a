// Stand-in for the Calrara Fx platform: the JSON form shared by Calrara clients and services.
using Newtonsoft.Json;

namespace Calrara.Fx.Http.Common;

/// <summary>
/// The one set of Newtonsoft settings that request and reply bodies are written and read with, on
/// both sides of the wire. TypeNameHandling.Auto writes "$type" where the runtime type differs
/// from the declared one, so interface-typed members cross the wire; serialize a root value with its
/// declared type (JsonConvert.SerializeObject(value, typeof(TDeclared), SerializerSettings)) to get
/// "$type" on the root too.
/// </summary>
public static class CalraraJson
{
    public static JsonSerializerSettings SerializerSettings { get; } = new JsonSerializerSettings()
    {
        TypeNameHandling = TypeNameHandling.Auto
    };
}
