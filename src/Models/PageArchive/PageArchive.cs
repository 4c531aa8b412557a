/*
 * Shapes for archiving and restoring pages: a reference to what was archived, per-page validation
 * messages graded by severity, a restore request with that reference, an optional parent
 * navigation node and a url segment, and the restored page and node ids.
 */
using Calrara.WebContentManagement.Models.Pages;

namespace Calrara.WebContentManagement.Models.PageArchive;

/// <summary>
/// Points at what archiving stored of a page; restore takes it back.
/// </summary>
public class PageArchiveInformationReference
{
    public int Id { get; set; }
    public PageId PageId { get; set; }
    public string Comment { get; set; }
}

public enum ValidationSeverity
{
    Information = 0,
    Warning = 1,
    Error = 2
}

public class ArchiveValidationResult
{
    public ValidationSeverity Severity { get; set; }
    public string Message { get; set; }
    public PageId PageId { get; set; }
}

public class ValidationArchivePageResult
{
    /// <summary>
    /// The list starts empty, so callers can add to it or loop over it without a null check.
    /// </summary>
    public IList<ArchiveValidationResult> ValidationResults { get; set; } = new List<ArchiveValidationResult>();
}

public class RestorePageMessage
{
    public PageArchiveInformationReference PageArchiveInformationReference { get; set; }
    public int? ParentPageNavigationNodeId { get; set; }
    public string CurrentPageNavigationNodeUrlSegment { get; set; }
}

public class RestorePageResult
{
    public PageId PageId { get; set; }
    public int NavigationNodeId { get; set; }
}
