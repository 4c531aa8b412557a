using Calrara.Fx.Models.Shared;
using Calrara.Fx.Models.Social;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public sealed partial class HttpContract
    {
        /// <summary>
        /// This groups two contracts: page-level comment and like feeds under the page base, and
        /// topic-level social actions under "api/social".
        /// </summary>
        public class PageSocial
        {
            /// <summary>
            /// The contract for page-level comment and like feeds, filtered by last modified date.
            /// </summary>
            public interface PageInterface
            {
                /// <summary>
                /// Retrieves all page comments based on a last modified date (filtering out all page comments NOT including comments from that date.
                /// </summary>
                /// <param name="modifiedAt">the last modified date which we filter upon</param>
                /// <returns></returns>
                ValueTask<ApiResponse<IList<PageComment>>> GetCommentsByModifiedAt(DateTimeOffset modifiedAt);

                /// <summary>
                /// Retrieves all page likes based on a last modified date (filtering out all page like  NOT including comments from that date)
                /// </summary>
                /// <param name="modifiedAt">the last modified date which we filter upon</param>
                /// <returns></returns>
                ValueTask<ApiResponse<IList<PageLike>>> GetLikesByModifiedAt(DateTimeOffset modifiedAt);
            }

            /// <summary>
            /// These routes reuse Page.Routes.BaseRoute, so they follow any change to that
            /// constant.
            /// </summary>
            public static class PageRoutes
            {
                public const string GetComments = Page.Routes.BaseRoute + "/comments";
                public const string GetLikes = Page.Routes.BaseRoute + "/likes";
            }

            /// <summary>
            /// The contract for topic-level comments and likes.
            /// </summary>
            public interface SocialInterface
            {
                /// <summary>
                /// Add, update and delet comment related to the topic
                /// </summary>
                /// <param name="comment">This comment contains Id, Content, TopicId and UserImpersonationToken</param>
                /// <returns>Returns Success or Failed with the detailed description</returns>
                ValueTask<ApiResponse<Comment>> AddComment(Comment comment);

                /// <summary>
                /// Add, update and delet comment related to the topic
                /// </summary>
                /// <param name="comment">This comment contains Id, Content, TopicId and UserImpersonationToken</param>
                /// <returns>Returns Success or Failed with the detailed description</returns>
                ValueTask<ApiResponse<Comment>> UpdateComment(Comment comment);

                /// <summary>
                /// Add and update like related to the Topic
                /// </summary>
                /// <param name="topicId">This value represents Topicid fetched from tokens</param>
                /// <param name="commentId">This value represents CommentId information</param>
                /// <param name="isLike">This parameter determines A like or dislike with the 'true' and 'false' values</param>
                /// <param name="identity">This parameter is related to the rest controller where the logged in user identity is saved</param>
                /// <returns>Returns Success or Failed with the detailed description</returns>
                ValueTask<ApiResponse> AddOrUpdateLike(string topicId, string commentId, bool isLike, string identity = null);

                /// <summary>
                /// The method is to get the Topic(with Comments and Likes) from the Database with the TopicId submitted. 
                /// </summary>
                /// <param name="topicId">The topicId value as a string</param>
                /// <returns>Returns CommentLike object which includes a list of Likes and List of Comments</returns>
                ValueTask<ApiResponse<CommentLike>> GetTopic(string topicId);
            }

            /// <summary>
            /// The routes for the topic-level social contract.
            /// </summary>
            public static class SocialRoutes
            {
                public const string BaseRoute           = "api/social";
                /// <summary>
                /// AddComment and UpdateComment share one path. They can only be told apart by HTTP
                /// method or body, so keep them mapped to different verbs.
                /// </summary>
                public const string AddComment          = BaseRoute + "/comment";
                public const string UpdateComment       = BaseRoute + "/comment";
                /// <summary>
                /// This route serves AddOrUpdateLike. The isLike flag chooses between a like and a
                /// dislike.
                /// </summary>
                public const string AddOrUpdateLike     = BaseRoute + "/like";
                public const string GetTopic            = BaseRoute + "/topic";
                /// <summary>
                /// This reactions route has no method in SocialInterface above.
                /// </summary>
                public const string AddOrUpdateReaction = BaseRoute + "/reacts";
            }
        }
    }
}
