// Stand-in for the WCM web service: the social routes (api/social..., api/page/comments,
// api/page/likes, api/page/comment/{id}).
using System.Globalization;
using Calrara.Fx.Models.Social;

namespace Calrara.WcmService;

public static class SocialRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/social/comment", async (HttpRequest request) =>
        {
            var comment = await request.BodyAsync<Comment>();
            return Wire.Answer(store, () => store.AddComment(comment, CallerOf(request)));
        });

        app.MapPut("api/social/comment", async (HttpRequest request) =>
        {
            var comment = await request.BodyAsync<Comment>();
            return Wire.Answer(store, () =>
            {
                CallerOf(request);
                return store.UpdateComment(comment, request.User());
            });
        });

        app.MapDelete("api/page/comment/{id}", (HttpRequest request, Guid id) => Wire.Answer(store, () => store.DeleteComment(id, request.RequireUser())));

        app.MapGet("api/page/comments", (HttpRequest request) => Wire.Answer(store, () => store.CommentsModifiedSince(Since(request))));

        app.MapGet("api/page/likes", (HttpRequest request) => Wire.Answer(store, () => store.LikesModifiedSince(Since(request))));

        app.MapPost("api/social/like", (HttpRequest request) => Wire.Answer(store, () =>
            store.SetReaction(request.Query("topicId"), request.Query("commentId"), request.Query("identity") ?? CallerOf(request), ReactionType.Like, Flag(request, "isLike"))));

        app.MapPost("api/social/reacts", (HttpRequest request) => Wire.Answer(store, () =>
            store.SetReaction(request.Query("topicId"), request.Query("commentId"), request.RequireUser(),
                Enum.TryParse<ReactionType>(request.Query("reactionType"), out var type) ? type : throw new RefusedException(400, "reactionType must name a reaction type."),
                Flag(request, "isReacts"))));

        app.MapGet("api/social/topic/{topicId}", (string topicId) => Wire.Answer(store, () => store.GetTopic(topicId)));
    }

    /// <summary>
    /// The current user, else the calling service; refused when the request names neither.
    /// </summary>
    private static string CallerOf(HttpRequest request) => request.Caller() ?? throw new RefusedException(401, "The request names no caller.");

    private static bool Flag(HttpRequest request, string name) => bool.TryParse(request.Query(name), out var flag) ? flag : throw new RefusedException(400, $"{name} must be true or false.");

    /// <summary>
    /// The modifiedAt parameter, a time without offset, read as UTC.
    /// </summary>
    private static DateTimeOffset Since(HttpRequest request)
    {
        return DateTimeOffset.TryParse(request.Query("modifiedAt"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var since)
            ? since : throw new RefusedException(400, "modifiedAt must be a time.");
    }
}
