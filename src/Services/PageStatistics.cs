using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.PageStatistics;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public sealed partial class HttpContract
    {
        /// <summary>
        /// This groups the page statistics contract with its routes.
        /// </summary>
        public class PageStatistics
        {
            /// <summary>
            /// The contract for recording page views.
            /// </summary>
            public interface PageStatisticsInterface
            {
                /// <summary>
                /// Creates a new page statistic
                /// </summary>
                /// <param name="pageViewedRegister">Info object to register</param>
                /// <param name="visitedPage">Flag for adding a visited page for the user</param>
                /// <returns></returns>
                ValueTask<ApiResponse> CreatePageStatisticsAsync(PageViewedRegister pageViewedRegister, bool visitedPage = true);
            }

            /// <summary>
            /// Contains the routes to the Page Statistics functions
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute = "api/pagestatistics";
                /// <summary>
                /// Unlike the other routes in these files, this value is relative and does not
                /// include BaseRoute. Combine the two when building the request path.
                /// </summary>
                public const string CreatePageStatistics        = "pageviewedregister";
            }
        }
    }
}
