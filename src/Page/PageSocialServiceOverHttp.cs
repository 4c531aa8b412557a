/*
 * Implements the page social service by calling the WCM HTTP API through one configured client
 * shared by two private request builders: one for the page-level comment and like feeds, one for
 * the social comment, like, reaction and topic endpoints. Write operations that take a page id
 * first resolve it to a topic id through the base class, which loads the page and throws unless it
 * is a page or page collection, and only then send the request. Each public method hands the
 * pending ApiResponse to UnpackHttpResponse, which turns an unsuccessful response into
 * HttpRequestException and otherwise yields the payload.
 */
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Pages;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Calrara.Fx.Models.Social;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using PageInterface = Calrara.WebContentManagement.Fx.Services.HttpContract.PageSocial.PageInterface;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Http.Common.RequestConfiguration;
using SocialInterface = Calrara.WebContentManagement.Fx.Services.HttpContract.PageSocial.SocialInterface;
using Calrara.Fx.Models.Identities;
using Calrara.Fx.Models.Shared;
using Calrara.Fx.Http.Preconfigured.Extensions;

namespace Calrara.WebContentManagement.Fx.Page;

internal class PageSocialServiceOverHttp : PageSocialServiceBase, IPageSocialService
{
    /// <summary>
    /// Builds requests for the api/page feed endpoints; it and SocialApiHttpClient wrap the same
    /// wcmHttpClient instance given to the constructor.
    /// </summary>
    private PageServiceHttpClient PageApiHttpClient { get; }

    private SocialServiceHttpClient SocialApiHttpClient { get; }

    public PageSocialServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient, IPageService pageService)
        : base(pageService)
    {
        PageApiHttpClient = new(wcmHttpClient);
        SocialApiHttpClient = new(wcmHttpClient);
    }


    /// <inheritdoc/>
    public async ValueTask<IList<PageComment>> GetPageCommentsByModifiedAtAsync(DateTimeOffset modifiedAt)
    {
        // The second argument only labels the error message if the call fails; modifiedAt reaches
        // the server as a UTC query parameter built in GetCommentsByModifiedAt.
        return await UnpackHttpResponse(PageApiHttpClient.GetCommentsByModifiedAt(modifiedAt),
            nameof(GetPageCommentsByModifiedAtAsync));
    }

    /// <inheritdoc/>
    public async ValueTask<IList<PageLike>> GetPageLikesByModifiedAtAsync(DateTimeOffset modifiedAt)
    {
        return await UnpackHttpResponse(PageApiHttpClient.GetLikesByModifiedAt(modifiedAt),
            nameof(GetPageLikesByModifiedAtAsync));
    }

    /// <inheritdoc/>
    public async ValueTask<PageComment> AddPageCommentAsync(PageComment comment)
    {
        // Overwrites TopicId on the caller's object; the page lookup runs before the HTTP call, so
        // a page that is not a page or page collection throws without any social request being
        // sent.
        comment.TopicId = await GetTopicIdAsync(comment.PageId);
        // The target-typed new builds a PageComment from the Comment the server returns, and
        // PageId is then copied from the request, so the result carries the caller's page id
        // rather than one read from the response.
        return new(await UnpackHttpResponse(SocialApiHttpClient.AddComment(comment),
            nameof(AddPageCommentAsync)))
        {
            PageId = comment.PageId
        };
    }

    /// <summary>
    /// Same flow as AddPageCommentAsync; the only difference is that the request is sent through
    /// RunAsCurrentUser on the configured client.
    /// </summary>
    public async ValueTask<PageComment> AddPageCommentWithUserContextAsync(PageComment comment)
    {
        comment.TopicId = await GetTopicIdAsync(comment.PageId);
        return new(await UnpackHttpResponse(SocialApiHttpClient.AddCommentWithUserContext(comment),
            nameof(AddPageCommentWithUserContextAsync)))
        {
            PageId = comment.PageId
        };
    }

    /// <inheritdoc/>
    public async ValueTask<PageComment> UpdatePageCommentAsync(PageComment comment)
    {
        // As on the add path, the topic id is recomputed from PageId and written onto the comment
        // before the PUT, so any TopicId already on the input is replaced.
        comment.TopicId = await GetTopicIdAsync(comment.PageId);
        return new(await UnpackHttpResponse(SocialApiHttpClient.UpdateComment(comment),
            nameof(UpdatePageCommentAsync)))
        {
            PageId = comment.PageId
        };
    }

    public async ValueTask<PageComment> UpdatePageCommentWithUserContextAsync(PageComment comment)
    {
        comment.TopicId = await GetTopicIdAsync(comment.PageId);
        return new(await UnpackHttpResponse(SocialApiHttpClient.UpdateCommentWithUserContext(comment),
            nameof(UpdatePageCommentWithUserContextAsync)))
        {
            PageId = comment.PageId
        };
    }

    /// <summary>
    /// Takes only the comment id, with no page lookup, and sends a DELETE to api/page/comment/{id}
    /// as the current user; nothing is returned on success.
    /// </summary>
    public async ValueTask DeletePageCommentWithUserContextAsync(Guid id)
    {
        await UnpackHttpResponse(
            SocialApiHttpClient.DeleteCommentWithUserContext(id),
            nameof(DeletePageCommentWithUserContextAsync));
    }

    /// <summary>
    /// Resolves the page to its topic id, then posts the like for commentId; identity is passed on
    /// and is added to the query only when it is not blank.
    /// </summary>
    public async ValueTask AddOrUpdatePageLikeAsync(PageId pageId, string commentId, bool isLike, Identity identity = null)
    {
        var topicId = await GetTopicIdAsync(pageId);
        await UnpackHttpResponse(
            SocialApiHttpClient.AddOrUpdateLike(topicId, commentId, isLike, identity),
            nameof(AddOrUpdatePageLikeAsync));
    }

    public async ValueTask AddOrUpdatePageLikeWithUserContextAsync(PageId pageId, string commentId, bool isLike)
    {
        var topicId = await GetTopicIdAsync(pageId);
        await UnpackHttpResponse(
            SocialApiHttpClient.AddOrUpdateLikeWithUserContext(topicId, commentId, isLike),
            nameof(AddOrUpdatePageLikeWithUserContextAsync));
    }

    /// <summary>
    /// Unlike the write methods, this takes a topic id directly and does no page lookup, so a
    /// caller holding a PageId must build the topic id itself, for example with PageSocialHelper.
    /// </summary>
    public async ValueTask<CommentLike> GetPageCommentLikeAsync(string topicId)
    {
        return await UnpackHttpResponse(
            SocialApiHttpClient.GetTopic(topicId),
            nameof(GetPageCommentLikeAsync));
    }

    /// <summary>
    /// Unpacks http response and handles unsuccessful response with HttpRequestException
    /// </summary>
    /// <exception cref="HttpRequestException"></exception>
    private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
    {
        // Exceptions thrown while sending or reading the request propagate unchanged from this
        // await; only a response whose Success is false is converted below.
        var response = await responseTask;
        if (!response.Success)
        {
            // http call failed
            throw new HttpRequestException(
                $"{nameof(PageServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
        }

        // Reached only when Success is true; the payload is returned as deserialized, with no
        // further checks.
        return response.Data;
    }

    /// <summary>
    /// Overload for endpoints whose ApiResponse carries no payload, such as delete, like and
    /// reaction; it throws on failure and otherwise completes with no value.
    /// </summary>
    private async ValueTask UnpackHttpResponse(ValueTask<ApiResponse> responseTask, string callingMethodName)
    {
        var response = await responseTask;
        if (!response.Success)
        {
            // http call failed
            throw new HttpRequestException(
                $"{nameof(PageServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
        }
    }

    /// <summary>
    /// Sends a reaction for commentId on the page's topic as the current user; isReact is sent as
    /// "True" or "False", and reactionType defaults to Like.
    /// </summary>
    public async ValueTask AddOrUpdatePageReactionAsync(PageId pageId, string commentId, bool isReact,
        ReactionType reactionType = ReactionType.Like)
    {
        var topicId = await GetTopicIdAsync(pageId);
        await UnpackHttpResponse(
            SocialApiHttpClient.AddOrUpdateReaction(topicId, commentId, isReact, reactionType),
            nameof(AddOrUpdatePageReactionAsync));
    }

    private class PageServiceHttpClient : PageInterface
    {
        public PageServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
        {
            WcmHttpClient = wcmHttpClient;
        }

        private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

        public async
            ValueTask<ApiResponse<IList<PageComment>>>
            GetCommentsByModifiedAt(DateTimeOffset modifiedAt)
        {
            // Sends modifiedAt as UTC in sortable "s" format with invariant culture, e.g.
            // 2024-05-01T08:30:00.
            var response = await WcmHttpClient
                .AddQueryParameters("modifiedAt", modifiedAt.UtcDateTime.ToString("s", System.Globalization.CultureInfo.InvariantCulture),
                    true)
                .GetAsync("api/page/comments");

            // The HTTP status is not checked here; the body is read as an ApiResponse either way,
            // and UnpackHttpResponse decides success from its Success flag.
            return
                await response.Content.ReadAsJsonAsync<ApiResponse<IList<PageComment>>>();
        }

        /// <summary>
        /// Same request shape as GetCommentsByModifiedAt, sent to api/page/likes instead.
        /// </summary>
        public async ValueTask<ApiResponse<IList<PageLike>>> GetLikesByModifiedAt(DateTimeOffset modifiedAt)
        {
            var response = await WcmHttpClient
                .AddQueryParameters("modifiedAt", modifiedAt.UtcDateTime.ToString("s", System.Globalization.CultureInfo.InvariantCulture),
                    true)
                .GetAsync("api/page/likes");

            return
                await response.Content.ReadAsJsonAsync<ApiResponse<IList<PageLike>>>();
        }
    }

    private class SocialServiceHttpClient : SocialInterface
    {
        public SocialServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
        {
            WcmHttpClient = wcmHttpClient;
        }

        private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

        public async ValueTask<ApiResponse<Comment>> AddComment(Comment comment)
        {
            // The inner await sends the POST, the outer one awaits ValidateAsync, which is given
            // the expected response type and the method name as a label.
            return await (await WcmHttpClient
                .PostAsJsonAsync("api/social/comment", comment))
                .ValidateAsync<ApiResponse<Comment>>("AddComment");
        }

        public async ValueTask<ApiResponse<Comment>> AddCommentWithUserContext(Comment comment)
        {
            return await (await WcmHttpClient
                .RunAsCurrentUser()
                .PostAsJsonAsync("api/social/comment", comment))
                .ValidateAsync<ApiResponse<Comment>>("AddCommentWithUserContext");
        }

        public async ValueTask<ApiResponse<Comment>> UpdateComment(Comment comment)
        {
            // UpdateComment and UpdateCommentWithUserContext PUT to the same path the add methods
            // POST to, and read the body directly instead of calling ValidateAsync.
            var response = await WcmHttpClient
                .PutAsJsonAsync("api/social/comment", comment);

            return await response.Content.ReadAsJsonAsync<ApiResponse<Comment>>();
        }

        public async ValueTask<ApiResponse<Comment>> UpdateCommentWithUserContext(Comment comment)
        {
            var response = await WcmHttpClient
                .RunAsCurrentUser()
                .PutAsJsonAsync("api/social/comment", comment);

            return await response.Content.ReadAsJsonAsync<ApiResponse<Comment>>();
        }

        public async ValueTask<ApiResponse> DeleteCommentWithUserContext(Guid id)
        {
            var response = await WcmHttpClient
                .RunAsCurrentUser()
                .DeleteAsync($"api/page/comment/{id}");

            return await response.Content.ReadAsJsonAsync<ApiResponse>();
        }

        public async ValueTask<ApiResponse> AddOrUpdateLike(string topicId, string commentId, bool isLike, string identity = null)
        {
            // All like data travels in the query string: isLike.ToString() yields "True" or
            // "False", and the POST body is an empty string.
            var queryParams = new HttpRequestConfigurationQueryParameters
            {
                { nameof(topicId), topicId },
                { nameof(commentId), commentId },
                { nameof(isLike), isLike.ToString() }
            };
            // A null, empty or whitespace identity leaves the parameter out entirely rather than
            // sending a blank value.
            if (!string.IsNullOrWhiteSpace(identity))
                queryParams.Add(nameof(identity), identity, true);

            return await (await WcmHttpClient
                .AddQueryParameters(queryParams)
                .PostAsJsonAsync("api/social/like", string.Empty))
                .ValidateAsync<ApiResponse>("AddOrUpdateLike");
        }

        public async ValueTask<ApiResponse> AddOrUpdateLikeWithUserContext(string topicId, string commentId, bool isLike)
        {
            var queryParams = new HttpRequestConfigurationQueryParameters
            {
                { nameof(topicId), topicId },
                { nameof(commentId), commentId },
                { nameof(isLike), isLike.ToString() }
            };

            return await (await WcmHttpClient
                .RunAsCurrentUser()
                .AddQueryParameters(queryParams)
                .PostAsJsonAsync("api/social/like", string.Empty))
                .ValidateAsync<ApiResponse>("AddOrUpdateLikeWithUserContext");
        }

        /// <summary>
        /// The topic id is interpolated into the request path as given, and the body is read
        /// without a status check, as in the other GET builders.
        /// </summary>
        public async ValueTask<ApiResponse<CommentLike>> GetTopic(string topicId)
        {
            var response = await WcmHttpClient
                   .GetAsync($"api/social/topic/{topicId}");

            return await response.Content.ReadAsJsonAsync<ApiResponse<CommentLike>>();
        }

        public async ValueTask<ApiResponse> AddOrUpdateReaction(string topicId, string commentId, bool isReacts, ReactionType reactionType = ReactionType.Like)
        {
            // reactionType.ToString("D") sends the enum's integer value rather than its name;
            // unlike AddOrUpdateLike, this request always runs as the current user.
            var queryParams = new HttpRequestConfigurationQueryParameters()
            {
                { nameof(topicId), topicId },
                { nameof(commentId), commentId },
                { nameof(isReacts), isReacts.ToString() },
                { nameof(reactionType), reactionType.ToString("D") },
            };

            return await (await WcmHttpClient
                .RunAsCurrentUser()
                .AddQueryParameters(queryParams)
                .PostAsJsonAsync("api/social/reacts", string.Empty))
                .ValidateAsync<ApiResponse>("AddOrUpdateReaction");
        }
    }
}
