// Stand-in for the Calrara Fx platform: building a layout inside a parent fluent builder.
using Calrara.Fx.Http.Common;
using Calrara.Fx.Models.Layouts;
using Newtonsoft.Json;

namespace Calrara.Fx.Layouts;

/// <summary>
/// A layout being built for a parent builder; Attach() leads back to the parent.
/// </summary>
public interface IFluentAttachableLayoutBuilder<TParent>
{
    /// <summary>
    /// The layout built; the same instance the parent was given.
    /// </summary>
    Layout Layout { get; }

    TParent Attach();
}

public class AttachableLayoutBuilder<TParent> : IFluentAttachableLayoutBuilder<TParent>
{
    private readonly TParent _parent;

    /// <summary>
    /// A layout that comes from the layout <paramref name="layoutId"/>: its Definition.OwnerLayoutId
    /// is that id.
    /// </summary>
    public AttachableLayoutBuilder(TParent parent, Guid layoutId)
        : this(parent, new Layout() { Definition = new LayoutDefinition() { OwnerLayoutId = layoutId } })
    {
        layoutId.IsNullThrow("A layout id must not be empty.");
    }

    /// <summary>
    /// The layout read from <paramref name="layoutJson"/> (a JSON Layout object).
    /// </summary>
    public AttachableLayoutBuilder(TParent parent, string layoutJson)
        : this(parent, ReadLayout(layoutJson))
    {
    }

    /// <summary>
    /// The layout given.
    /// </summary>
    public AttachableLayoutBuilder(TParent parent, Layout layout)
    {
        _parent = parent;
        Layout = layout ?? throw new ArgumentNullException(nameof(layout));
        Layout.Definition ??= new LayoutDefinition();
    }

    public Layout Layout { get; }

    public TParent Attach()
    {
        return _parent;
    }

    private static Layout ReadLayout(string layoutJson)
    {
        if (string.IsNullOrWhiteSpace(layoutJson))
        {
            throw new ArgumentException("The layout JSON is empty.", nameof(layoutJson));
        }
        return JsonConvert.DeserializeObject<Layout>(layoutJson, CalraraJson.SerializerSettings)
            ?? throw new ArgumentException("The layout JSON holds no layout.", nameof(layoutJson));
    }
}
