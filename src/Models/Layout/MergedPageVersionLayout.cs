namespace Calrara.WebContentManagement.Models.Layout;

/// <summary>
/// The layout of a version after the layout of its parent layout version was merged into it.
/// </summary>
public class MergedPageVersionLayout
{
    public int VersionId { get; set; }
    public Calrara.Fx.Models.Layouts.Layout Layout { get; set; }
}
