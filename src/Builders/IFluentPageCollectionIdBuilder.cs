/*
 * First step of the page collection chain: setting the id leads to the title step.
 */
using System;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageCollectionIdBuilder
    {
        IFluentPageCollectionTitleBuilder WithId(Guid id);
    }
}
