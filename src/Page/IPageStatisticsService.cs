/*
 * Records a page view; visitedPage defaults to false when omitted.
 */
using Calrara.WebContentManagement.Models.PageStatistics;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Page
{
    public interface IPageStatisticsService
    {
        ValueTask CreatePageStatisticsAsync(PageViewedRegister pageViewedRegister, bool visitedPage = false);
    }
}
