/*
 * A response type with no members; as JSON it is an empty object.
 */
namespace Calrara.WebContentManagement.Models.PageHidden;

public class PageHiddenResponse
{
}
