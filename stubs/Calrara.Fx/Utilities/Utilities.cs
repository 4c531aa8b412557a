// Stand-in for the Calrara Fx platform: small utilities the WCM client calls.

namespace Calrara.Fx.Utilities;

public static class CommonUtils
{
    /// <summary>
    /// Gives the text of a localization key. The stand-in has no resource store, so the text is the
    /// key itself.
    /// </summary>
    public static string GetLocalizedText(string key)
    {
        return key;
    }
}
