using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.PageHidden;
using Calrara.WebContentManagement.Models.PagePermission;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        /// <summary>
        /// This groups the page hidden contract with its routes.
        /// </summary>
        public class PageHidden
        {
            /// <summary>
            /// The contract for hiding pages. Hiding only affects non-authors, who no longer see
            /// the page in the page tree.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Set page hidden - uses page navigation node to hide/show page on pagetree for non authors. Skull icon is shown on page tree if page is hidden.
                /// </summary>
                /// <param name="navigationNode">A request object containing information about the page and node</param>
                /// <returns></returns>
                ValueTask<ApiResponse<PageHiddenResponse>> SetHidden(IPageNavigationNode navigationNode);

                /// <summary>
                /// Remove page hidden - uses page navigation node remove page hidden. 
                /// </summary>
                /// <param name="navigationNode">A request object containing information about the page and node </param>
                /// <returns></returns>
                ValueTask<ApiResponse<PageHiddenResponse>> RemoveHidden(IPageNavigationNode navigationNode);
            }

            /// <summary>
            /// Contains the routes to the Page hidden functions
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute = "api/pagehidden";
                /// <summary>
                /// SetHidden and RemoveHidden use separate routes rather than a single toggle.
                /// </summary>
                public const string SetHidden = BaseRoute + "/set";
                public const string RemoveHidden = BaseRoute + "/remove";
            }
        }
    }
}
