using Calrara.Fx.Models.Identities;
using Calrara.Fx.Models.Social;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// Service for performing operations related to Page Social
    /// </summary>
    public interface IPageSocialService
    {
        /// <summary>
        /// Get all comments after last modified time from Tenant.
        /// </summary>
        /// <param name="modifiedAt">DateTimeOffset modifiedAt</param>
        /// <returns>List of PageComment</returns> 
        ValueTask<IList<PageComment>> GetPageCommentsByModifiedAtAsync(DateTimeOffset modifiedAt);

        /// <summary>
        /// Get all like, dislike, and disAdapt modifier actions like after last modified time from Tenant.
        /// </summary>
        /// <param name="modifiedAt">DateTimeOffset modifiedAt</param>
        /// <returns>List of PageLike</returns> 
        ValueTask<IList<PageLike>> GetPageLikesByModifiedAtAsync(DateTimeOffset modifiedAt);

        /// <summary>
        /// Add page comment to Tenant.
        /// </summary>
        /// <param name="comment">Comment to Add</param>
        /// <returns>PageComment</returns>
        ValueTask<PageComment> AddPageCommentAsync(PageComment comment);

        /// <summary>
        /// Add page comment to Tenant.
        /// </summary>
        /// <param name="comment">Comment to Add</param>
        /// <returns>PageComment</returns>
        ValueTask<PageComment> AddPageCommentWithUserContextAsync(PageComment comment);

        /// <summary>
        /// Update page comment to Tenant.
        /// </summary>
        /// <param name="comment">Comment to Add</param>
        /// <returns>PageComment</returns>
        ValueTask<PageComment> UpdatePageCommentAsync(PageComment comment);

        /// <summary>
        /// Update page comment to Tenant.
        /// </summary>
        /// <param name="comment">Comment to Add</param>
        /// <returns>PageComment</returns>
        ValueTask<PageComment> UpdatePageCommentWithUserContextAsync(PageComment comment);

        /// <summary>
        /// Delete page comment 
        /// </summary>
        /// <param name="id">Id in topic comment id</param>
        ValueTask DeletePageCommentWithUserContextAsync(Guid id);

        /// <summary>
        /// Add or update page content or comment like.
        /// </summary>
        /// <param name="pageId">PageId of the page to add like to</param>
        /// <param name="commentId">Guid identifier pointing to an existing liked comment, if any</param>
        /// <param name="isLike">isLike to specify whether to add, remove or update the action.</param>
        /// <param name="identity">identity of the like creator</param>
        /// <returns>Empty response or throws</returns>
        ValueTask AddOrUpdatePageLikeAsync(PageId pageId, string commentId, bool isLike, Identity identity = null);

        /// <summary>
        /// Add or update page content or comment like.
        /// </summary>
        /// <param name="pageId">PageId of the page to add like to</param>
        /// <param name="commentId">Guid identifier pointing to an existing liked comment, if any</param>
        /// <param name="isLike">isLike to specify whether to add, remove or update the action.</param>
        /// <returns>Empty response or throws</returns>
        ValueTask AddOrUpdatePageLikeWithUserContextAsync(PageId pageId, string commentId, bool isLike);

        /// <summary>
        /// Get page comment like
        /// </summary>
        /// <param name="topicId">topic id of the comment</param>
        ValueTask<CommentLike> GetPageCommentLikeAsync(string topicId);

        /// <summary>
        /// Add (sets) reaction for a page or a comment
        /// </summary>
        /// <param name="pageId">PageId of the page to add reaction to</param>
        /// <param name="commentId">Guid identifier pointing to an existing commented <see cref="UserCommentData"/> to added reaction to,
        /// if null will add reaction to page.</param> <param name="isReact">flag to specify if reaction should be added or removed</param>
        /// <param name="reactionType">The type of reaction to add</param>
        /// <returns>Empty response or throws</returns>
        ValueTask AddOrUpdatePageReactionAsync(PageId pageId, string commentId, bool isReact, ReactionType reactionType);
    }
}
