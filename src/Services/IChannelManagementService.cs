using Calrara.WebContentManagement.Models.ChannelManagement;
using Calrara.WebContentManagement.Models.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// The results leave out pages that do not exist or that the caller cannot read, so lookups
    /// must handle missing keys.
    /// </summary>
    public interface IChannelManagementService
    {
        /// <summary>
        /// Queries Publishing Channels matching the supplied filter
        /// </summary>
        /// <param name="channelRollupQuery">The query matching the query</param>
        ValueTask<IEnumerable<PublisingChannelQueryResult>> QueryPublisingChannelsAsync(ChannelRollupQuery channelRollupQuery);

        /// <summary>
        /// Get the PublishingChanel for a list of PageIds
        /// </summary>
        /// <param name="pageIds">The pages to fetch</param>
        /// <returns>A dictionary with requested pages. If the page does not exist or the user does not have permission to read the page, the page will <i>not</i> be part of the dictionary. The caller needs to do null validation</returns>
        ValueTask<Dictionary<PageId, IList<PublishingChannelPage>>> GetChannelsForPublishedPagesAsync(List<PageId> pageIds);
    }
}
