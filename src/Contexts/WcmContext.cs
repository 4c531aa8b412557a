/*
 * Holds the variation and page identifiers for the current scope, as one object that serves both
 * context interfaces.
 */
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WebContentManagement.Fx.Contexts
{
    internal class WcmContext : IWcmContext, IWcmContextProvider
    {
        public VariationId VariationId { get; set; }
        public PageId PageId { get; set; }

        public WcmContext()
        {
        }
    }
}
