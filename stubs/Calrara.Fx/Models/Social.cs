// Stand-in for the Calrara Fx platform: comments, likes and reactions on a topic.
using Calrara.Fx.Models.Identities;

namespace Calrara.Fx.Models.Social;

/// <summary>
/// The reactions a user can give; Like is the plain like. Sent on the wire as its number.
/// </summary>
public enum ReactionType
{
    Like = 0,
    Love = 1,
    Laugh = 2,
    Wow = 3,
    Sad = 4,
    Angry = 5
}

/// <summary>
/// A comment on a topic, e.g. "page-42".
/// </summary>
public class Comment
{
    public Guid Id { get; set; }

    public string TopicId { get; set; }

    public string Content { get; set; }

    public Identity Author { get; set; }

    public DateTimeOffset CreatedAt { get; set; }

    public DateTimeOffset ModifiedAt { get; set; }
}

/// <summary>
/// A like or other reaction of one identity on a topic, or on one comment of it when CommentId is
/// set.
/// </summary>
public class Like
{
    public string CommentId { get; set; }

    public Identity Identity { get; set; }

    public ReactionType ReactionType { get; set; }
}

/// <summary>
/// Everything said on one topic: its comments and its likes.
/// </summary>
public class CommentLike
{
    public IList<Comment> Comments { get; set; } = new List<Comment>();

    public IList<Like> Likes { get; set; } = new List<Like>();
}
