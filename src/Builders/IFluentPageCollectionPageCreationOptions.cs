/*
 * Sub-chain for settings used when pages are created in a collection. Each option returns this
 * step again, and Attach goes back to the root builder.
 */
using Calrara.Fx.Models.Language;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageCollectionPageCreationOptions
    {
        IFluentPageCollectionPageCreationOptions WithDialogTitle(MultilingualString title);
        IFluentPageCollectionPageCreationOptions WithAutoPublish();
        IFluentPageCollectionPageCreationOptions WithShowProperties();
        IFluentPageCollectionPageCreationOptions WithHideUrl();
        IFluentPageCollectionRootBuilder Attach();
    }
}
