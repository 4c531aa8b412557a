/*
 * Wraps only a PageId, whose JSON form is its number.
 */
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WebContentManagement.Models.PageStatistics;

public class PageViewedRegister
{
    public PageId PageId { get; set; }
}
