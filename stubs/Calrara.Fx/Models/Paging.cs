// Stand-in for the Calrara Fx platform: a page of results with the token of the next page.
namespace Calrara.Fx.Models.Paging;

/// <summary>
/// One page of a paged read: the page's value and the token that asks for the next page (null when
/// there is none).
/// </summary>
public interface IPagedResult<T, TToken>
{
    T Value { get; }

    TToken NextPageToken { get; }
}
