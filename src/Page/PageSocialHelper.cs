using System;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Social;

namespace Calrara.WebContentManagement.Fx.Page;

/// <summary>
/// Helper service for serverside pages social
/// </summary>
public static class PageSocialHelper
{
    /// <summary>
    /// Gets page id and comment type from topicId
    /// </summary>
    /// <param name="topicId">topic's id</param>
    /// <returns>page id and comment type</returns>
    public static Tuple<PageId, CommentType> GetPageId(string topicId)
    {
        // Stays null when the prefix is neither "pagecollection-" nor "page-", so TryParse fails
        // and the method throws.
        string idStr = null;
        var commentType = GetCommentType(topicId);
        switch (commentType)
        {
            case CommentType.PageCollection:
                // Strips the prefix, so "pagecollection-42" yields "42".
                idStr = topicId[Constants.TopicPrefixes.PageCollection.Length..];
                break;
            case CommentType.Page:
                idStr = topicId[Constants.TopicPrefixes.Page.Length..];
                break;
        }

        // Non-numeric suffixes such as "page-abc" or "page-" fall through to the exception.
        if (int.TryParse(idStr, out var id))
        {
            return Tuple.Create((PageId)id, commentType);
        }

        throw new ArgumentException("Invalid Page Collection/Page Topic Id " + topicId);
    }

    /// <summary>
    /// Gets page topic id
    /// </summary>
    /// <param name="pageId">page id</param>
    /// <returns>page topic id</returns>
    public static string GetPageTopicId(PageId pageId) => $"{Constants.TopicPrefixes.Page}{pageId}";

    /// <summary>
    /// Gets page collection topic id
    /// </summary>
    /// <param name="pageCollectionId">page collection id</param>
    /// <returns>page collection topic id</returns>
    public static string GetPageCollectionTopicId(PageId pageCollectionId) => $"{Constants.TopicPrefixes.PageCollection}{pageCollectionId}";

    private static CommentType GetCommentType(string topicId)
    {
        // Checked before "page-" so the longer prefix wins; "pagecollection-" does not start with
        // "page-" either, but keeping this order avoids relying on that.
        if (topicId.StartsWith(Constants.TopicPrefixes.PageCollection))
        {
            return CommentType.PageCollection;
        }

        if (topicId.StartsWith(Constants.TopicPrefixes.Page))
        {
            return CommentType.Page;
        }

        return CommentType.Unknown;
    }
}
