// Stand-in for the Calrara Fx platform: the envelope every Calrara service reply comes in.
namespace Calrara.Fx.Models.Shared;

/// <summary>
/// Reply envelope without data. A refused request has Success false, a ResponseCode (an HTTP-like
/// status number, e.g. 404 for an unknown id) and an ErrorMessage.
/// </summary>
public class ApiResponse
{
    public bool Success { get; set; }

    public int ResponseCode { get; set; }

    public string ErrorMessage { get; set; }
}

/// <summary>
/// Reply envelope carrying data of type T when Success is true.
/// </summary>
public class ApiResponse<T> : ApiResponse
{
    public T Data { get; set; }
}
