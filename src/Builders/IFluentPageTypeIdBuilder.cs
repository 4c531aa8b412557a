/*
 * First step of the page type chain: setting the id leads to the title step.
 */
using System;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageTypeIdBuilder
    {
        IFluentPageTypeTitleBuilder WithId(Guid id);
    }
}
