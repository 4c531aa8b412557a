/*
 * Splits the current variation and page ids into a read-only view, IWcmContext, and a set-only
 * side, IWcmContextProvider, used to supply them.
 */
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WebContentManagement.Fx.Contexts
{
    public interface IWcmContext
    {
        VariationId VariationId { get; }

        PageId PageId { get; }
    }

    public interface IWcmContextProvider
    {
        VariationId VariationId { set; }
        PageId PageId { set; }
    }
}
