/*
 * Title step of the page type chain; the title here is multilingual.
 */
using Calrara.Fx.Models.Language;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageTypeTitleBuilder
    {
        IFluentPageTypeOptionsBuilder WithTitle(MultilingualString title);
    }
}
