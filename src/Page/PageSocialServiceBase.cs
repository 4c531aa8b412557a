using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Page;

/// <summary>
/// base service for page/pagecollection social
/// </summary>
public abstract class PageSocialServiceBase
{
    /// <summary>
    /// base service for page/pagecollection social
    /// </summary>
    /// <param name="pageService">page service</param>
    public PageSocialServiceBase(IPageService pageService)
    {
        PageService = pageService;
    }

    /// <summary>
    /// page service instance
    /// </summary>
    protected IPageService PageService { get; }

    /// <summary>
    /// Gets topic id corresponding to pageId, throws if the pageId is not of pagetype or pagecollectiontype.
    /// </summary>
    /// <param name="pageId">page's id</param>
    /// <returns>topicId</returns>
    protected async ValueTask<string> GetTopicIdAsync(PageId pageId)
    {
        // Throws if the page is neither a page nor a page collection, so social calls on other
        // page types never reach the HTTP layer.
        var page = await PageService.GetPageAsync(pageId);
        if (page.PageType == PageType.Page)
            return PageSocialHelper.GetPageTopicId(pageId);
        if (page.PageType == PageType.PageCollection)
            return PageSocialHelper.GetPageCollectionTopicId(pageId);
        throw new Exception("Comment is only supported for page/page collection");
    }
}
