/*
 * Builds a root-relative redirect URL from a page id, adding node and preview query parameters
 * only when they are given.
 */
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        public class Redirect
        {
            public static string GetRedirectRelativeUrl(PageId pageId, int? nodeId=null, bool preview = false)
            {
                string url = $"/{Routes.BaseRoute}?pageid={pageId.ToString()}";
                // A null nodeId leaves the nodeid parameter out of the URL entirely.
                if (nodeId.HasValue)
                {
                    url += $"&nodeid={nodeId.ToString()}";
                }

                if (preview)
                {
                    // This line runs only when preview is true, so the value is always the bool
                    // text "True"; false adds nothing.
                    url += $"&preview={preview}";
                }

                return url;
            }

            /// <summary>
            /// Contains the routes to the page controller and methods
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute = "api/redirect";
            }
        }
    }
}
