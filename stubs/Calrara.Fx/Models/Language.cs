// Stand-in for the Calrara Fx platform: multilingual text.
namespace Calrara.Fx.Models.Language;

/// <summary>
/// The languages a text can be given in. In JSON a MultilingualString key is the member name, e.g.
/// "English".
/// </summary>
public enum LanguageTag
{
    English,
    Sweden,
    Polish,
    Danish,
    German,
    PortugueseBrazil,
    PortuguesePortugal,
    DutchNetherlands
}

/// <summary>
/// One text per language.
/// </summary>
public class MultilingualString : Dictionary<LanguageTag, string>
{
}
