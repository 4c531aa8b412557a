using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.ChannelManagement;
using Calrara.WebContentManagement.Models.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        /// <summary>
        /// This groups the publishing channel contract with its routes.
        /// </summary>
        public class ChannelManagement
        {
            /// <summary>
            /// The contract for publishing channels, returning the channels of published pages
            /// keyed by PageId.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Gets channels for a list of published pages.
                /// </summary>
                /// <param name="pageIds">The ids of the pages</param>
                /// <returns>The channels for published pages</returns>
                ValueTask<ApiResponse<Dictionary<PageId, IList<PublishingChannelPage>>>> GetChannelsForPublishedPages(List<PageId> pageIds);
            }

            /// <summary>
            /// Contains the routes to the channel controller and methods
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute                           = "api/channel";
                /// <summary>
                /// This route serves GetChannelsForPublishedPages.
                /// </summary>
                public const string GetChannelsForPublishedPages        = BaseRoute + "/publishedchannelsbypages";
                /// <summary>
                /// This is a channel rollup query route. The Interface above has no method for it.
                /// </summary>
                public const string QueryChannelRollup                  = BaseRoute + "/query";                
            }
        }
    }
}
