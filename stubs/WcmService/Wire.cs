// Stand-in for the WCM web service: reading requests and writing ApiResponse envelopes.
using Calrara.Fx.Http;
using Calrara.Fx.Http.Common;
using Calrara.Fx.Models.Shared;
using Newtonsoft.Json;

namespace Calrara.WcmService;

/// <summary>
/// A request the service refuses; the routes answer it as Success false with its code and message.
/// </summary>
public class RefusedException : Exception
{
    public RefusedException(int responseCode, string message) : base(message)
    {
        ResponseCode = responseCode;
    }

    public int ResponseCode { get; }
}

public static class Wire
{
    public static async Task<T> BodyAsync<T>(this HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync(), CalraraJson.SerializerSettings);
    }

    public static string Query(this HttpRequest request, string name) => request.Query[name].FirstOrDefault();

    public static int? QueryInt(this HttpRequest request, string name) => int.TryParse(request.Query(name), out var value) ? value : null;

    /// <summary>
    /// The user a RunAsCurrentUser request names, or null.
    /// </summary>
    public static string User(this HttpRequest request) => request.Headers[CalraraHttpHeaders.UserIdentity].FirstOrDefault();

    /// <summary>
    /// Who makes the request: the current user when it runs as one, else the calling service.
    /// </summary>
    public static string Caller(this HttpRequest request) => request.User() ?? request.Headers[CalraraHttpHeaders.ServiceIdentity].FirstOrDefault();

    /// <summary>
    /// The user of a "current user" call; refused without one.
    /// </summary>
    public static string RequireUser(this HttpRequest request) => request.User() ?? throw new RefusedException(401, "The request carries no current user.");

    /// <summary>
    /// Runs the work under the store's lock and answers its result, or the refusal it threw.
    /// </summary>
    public static IResult Answer<T>(Store store, Func<T> work)
    {
        try
        {
            T data;
            lock (store)
            {
                data = work();
            }
            return Json(new ApiResponse<T>() { Success = true, ResponseCode = 200, Data = data }, typeof(ApiResponse<T>), 200);
        }
        catch (RefusedException refused)
        {
            return Json(new ApiResponse() { ResponseCode = refused.ResponseCode, ErrorMessage = refused.Message }, typeof(ApiResponse), refused.ResponseCode);
        }
    }

    /// <summary>
    /// As Answer, for work that has no data to give back.
    /// </summary>
    public static IResult Answer(Store store, Action work) => Answer<object>(store, () => { work(); return null; });

    private static IResult Json(object value, Type declaredType, int status)
    {
        return Results.Content(JsonConvert.SerializeObject(value, declaredType, CalraraJson.SerializerSettings), "application/json", null, status);
    }
}
