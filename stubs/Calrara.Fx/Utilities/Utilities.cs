// Stand-in for the Calrara Fx platform: small utilities the WCM client calls.
using Calrara.Fx.Models.Shared;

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

public static class ApiUtils
{
    /// <summary>
    /// A reply envelope that reports success.
    /// </summary>
    public static ApiResponse CreateSuccessResponse()
    {
        return new ApiResponse() { Success = true, ResponseCode = 200 };
    }
}
