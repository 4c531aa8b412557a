/*
 * Data shapes that link publishing channels to pages: one channel and page pair, a query over
 * several channel ids, and one channel's page ids.
 */
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WebContentManagement.Models.ChannelManagement;

public class PublishingChannelPage
{
    public Guid ChannelId { get; set; }
    public PageId PageId { get; set; }
}

public class ChannelRollupQuery
{
    public IList<Guid> ChannelIds { get; set; }
}

public class PublisingChannelQueryResult
{
    public Guid ChannelId { get; set; }
    public IList<PageId> PageIds { get; set; }
}
