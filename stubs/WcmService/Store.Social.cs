// Stand-in for the WCM web service: the state of comments, likes and reactions on page topics, the
// topic activities they make, page views, and the page permission rule.
using Calrara.Fx.Models.Social;
using Calrara.WebContentManagement.Fx;
using Calrara.WebContentManagement.Fx.Page;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Social;
using Calrara.WebContentManagement.Models.Social.Activities;

namespace Calrara.WcmService;

/// <summary>
/// A reaction of one type that an identity gave on a topic, or on one of its comments when
/// CommentId is set. Removing it clears Active, so the change still shows by its ModifiedAt.
/// </summary>
public class Reaction
{
    public string TopicId { get; set; }
    public string CommentId { get; set; }
    public string Identity { get; set; }
    public ReactionType ReactionType { get; set; }
    public bool Active { get; set; }
    public DateTimeOffset ModifiedAt { get; set; }
}

public partial class Store
{
    public Dictionary<Guid, Comment> Comments { get; } = new Dictionary<Guid, Comment>();

    public List<Reaction> Reactions { get; } = new List<Reaction>();

    /// <summary>
    /// How many times each user viewed each page.
    /// </summary>
    public Dictionary<(PageId PageId, string User), int> PageViews { get; } = new Dictionary<(PageId PageId, string User), int>();

    /// <summary>
    /// The page a topic id names ("page-42", "pagecollection-42"); refuses a malformed id, an
    /// unknown page and a prefix that does not fit the page's type.
    /// </summary>
    public Page GetTopicPage(string topicId)
    {
        Tuple<PageId, CommentType> named;
        try
        {
            named = PageSocialHelper.GetPageId(topicId ?? "");
        }
        catch (ArgumentException invalid)
        {
            throw new RefusedException(400, invalid.Message);
        }
        var page = GetPage(named.Item1);
        var fits = page.PageType switch { PageType.Page => CommentType.Page, PageType.PageCollection => CommentType.PageCollection, _ => CommentType.Unknown };
        return named.Item2 == fits ? page : throw new RefusedException(400, $"Topic {topicId} does not fit page {page.Id}, a {page.PageType}.");
    }

    public Comment AddComment(Comment comment, string author)
    {
        GetTopicPage(comment.TopicId);
        var now = DateTimeOffset.UtcNow;
        var added = new Comment() { Id = Guid.NewGuid(), TopicId = comment.TopicId, Content = Said(comment), Author = author, CreatedAt = now, ModifiedAt = now };
        Comments[added.Id] = added;
        return added;
    }

    /// <summary>
    /// Changes the content of a stored comment of the same topic; a user (null for the calling
    /// service) may change only the comments he wrote.
    /// </summary>
    public Comment UpdateComment(Comment comment, string user)
    {
        var stored = OwnComment(comment.Id, user);
        if (stored.TopicId != comment.TopicId)
        {
            throw new RefusedException(400, $"Comment {comment.Id} belongs to topic {stored.TopicId}, not {comment.TopicId}.");
        }
        stored.Content = Said(comment);
        stored.ModifiedAt = DateTimeOffset.UtcNow;
        return stored;
    }

    /// <summary>
    /// Deletes a comment the user wrote, with the reactions on it.
    /// </summary>
    public void DeleteComment(Guid id, string user)
    {
        OwnComment(id, user);
        Comments.Remove(id);
        Reactions.RemoveAll(r => r.CommentId == id.ToString());
    }

    /// <summary>
    /// Sets (on) or removes the identity's reaction of the type on the topic, or on its comment
    /// commentId; removing needs that reaction to be held.
    /// </summary>
    public void SetReaction(string topicId, string commentId, string identity, ReactionType type, bool on)
    {
        GetTopicPage(topicId);
        if (!Enum.IsDefined(type))
        {
            throw new RefusedException(400, $"{type} is no reaction type.");
        }
        if (commentId != null)
        {
            commentId = Guid.TryParse(commentId, out var id) && Comments.TryGetValue(id, out var comment) && comment.TopicId == topicId
                ? id.ToString() : throw new RefusedException(404, $"Topic {topicId} has no comment {commentId}.");
        }
        var reaction = Reactions.FirstOrDefault(r => r.TopicId == topicId && r.CommentId == commentId && r.Identity == identity && r.ReactionType == type);
        if (!on && reaction?.Active != true)
        {
            throw new RefusedException(404, $"{identity} holds no {type} on {commentId ?? topicId} to remove.");
        }
        if (reaction == null)
        {
            reaction = new Reaction() { TopicId = topicId, CommentId = commentId, Identity = identity, ReactionType = type };
            Reactions.Add(reaction);
        }
        reaction.Active = on;
        reaction.ModifiedAt = DateTimeOffset.UtcNow;
    }

    /// <summary>
    /// The topic's comments, oldest first, and the reactions held on it and its comments.
    /// </summary>
    public CommentLike GetTopic(string topicId)
    {
        GetTopicPage(topicId);
        return new CommentLike()
        {
            Comments = Comments.Values.Where(c => c.TopicId == topicId).OrderBy(c => c.CreatedAt).ToList(),
            Likes = Reactions.Where(r => r.Active && r.TopicId == topicId)
                .Select(r => new Like() { CommentId = r.CommentId, Identity = r.Identity, ReactionType = r.ReactionType }).ToList()
        };
    }

    public List<PageComment> CommentsModifiedSince(DateTimeOffset since)
    {
        return Comments.Values.Where(c => c.ModifiedAt >= since).OrderBy(c => c.ModifiedAt)
            .Select(c => new PageComment(c) { PageId = PageSocialHelper.GetPageId(c.TopicId).Item1 }).ToList();
    }

    /// <summary>
    /// The likes given or taken back (IsLike false) since the time, each with its page.
    /// </summary>
    public List<PageLike> LikesModifiedSince(DateTimeOffset since)
    {
        return Reactions.Where(r => r.ReactionType == ReactionType.Like && r.ModifiedAt >= since).OrderBy(r => r.ModifiedAt)
            .Select(r => new PageLike() { PageId = PageSocialHelper.GetPageId(r.TopicId).Item1, TopicId = r.TopicId, CommentId = r.CommentId, Identity = r.Identity, IsLike = r.Active, ModifiedAt = r.ModifiedAt })
            .ToList();
    }

    /// <summary>
    /// Every stored comment and held reaction as an activity of its identity on the page its topic
    /// names (the int topic id), oldest first.
    /// </summary>
    public List<ActivityTopicSubscription> Activities()
    {
        return Comments.Values.Select(c => (c.TopicId, Identity: c.Author.Value, At: c.CreatedAt))
            .Concat(Reactions.Where(r => r.Active).Select(r => (r.TopicId, r.Identity, At: r.ModifiedAt)))
            .Select(a => new ActivityTopicSubscription() { TopicId = (int)PageSocialHelper.GetPageId(a.TopicId).Item1, Identity = a.Identity, RegisteredAt = a.At })
            .OrderBy(a => a.RegisteredAt).ToList();
    }

    /// <summary>
    /// Counts a view of the page by the user and, with visitedPage, makes it the user's latest
    /// visited page.
    /// </summary>
    public void RegisterView(PageId pageId, string user, bool visitedPage)
    {
        GetPage(pageId);
        PageViews[(pageId, user)] = PageViews.GetValueOrDefault((pageId, user)) + 1;
        if (visitedPage)
        {
            var visits = VisitedPages.TryGetValue(user, out var list) ? list : VisitedPages[user] = new List<VisitedPage>();
            visits.RemoveAll(v => v.PageId.Equals(pageId));
            visits.Add(new VisitedPage() { PageId = pageId, UserIdentity = user, VisitedAt = DateTimeOffset.UtcNow });
        }
    }

    /// <summary>
    /// The page permission rule, the only one: every user is Reader of every page, and the page's
    /// creator (Page.CreatedBy) is also its Author and Editor.
    /// </summary>
    public static IEnumerable<string> RolesOn(Page page, string user)
    {
        return page.CreatedBy == user
            ? new[] { Constants.Security.Roles.Reader, Constants.Security.Roles.Author, Constants.Security.Roles.Editor }
            : new[] { Constants.Security.Roles.Reader };
    }

    private Comment OwnComment(Guid id, string user)
    {
        var comment = Comments.TryGetValue(id, out var found) ? found : throw new RefusedException(404, $"Comment {id} does not exist.");
        return user == null || comment.Author.Value == user ? comment : throw new RefusedException(403, $"Only {comment.Author}, its author, may change comment {id}.");
    }

    private static string Said(Comment comment)
    {
        return string.IsNullOrWhiteSpace(comment.Content) ? throw new RefusedException(400, "A comment needs content.") : comment.Content;
    }
}
