/*
 * Title step of the page collection chain; leads to the root builder.
 */
namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageCollectionTitleBuilder
    {
        IFluentPageCollectionRootBuilder WithTitle(string title);
    }
}
