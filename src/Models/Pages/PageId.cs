using System.ComponentModel;
using Newtonsoft.Json;

namespace Calrara.WebContentManagement.Models.Pages;

/// <summary>
/// Id of a page, equal by value; ToString gives the number.
/// </summary>
[JsonConverter(typeof(IntIdJsonConverter))]
[TypeConverter(typeof(IntIdTypeConverter<PageId>))]
public class PageId : IntId
{
    public PageId(int value) : base(value)
    {
    }

    public static explicit operator PageId(int value) => new PageId(value);

    public static explicit operator int(PageId id) => id.Value;
}
