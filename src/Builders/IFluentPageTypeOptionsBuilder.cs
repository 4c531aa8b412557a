/*
 * Options step of the page type chain, reached after id and title. Layout methods return an
 * attachable layout builder typed with this interface so it can hand control back here. Other
 * options return this interface directly. AsPageTypeData or AsCreationRequest ends the chain.
 */
using Newtonsoft.Json.Linq;
using Calrara.Fx.Layouts;
using Calrara.Fx.Models.Layouts;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using System;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageTypeOptionsBuilder
    {
        IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayout(Guid layoutId);
        IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayoutFromJsonString(string layoutJson);
        IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayoutFromJsonFile(string absolutJsonFilePath);
        IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayoutFromDefinition(Layout layout);
        /// <summary>
        /// Registers a content property under an internal name; a name already registered keeps its
        /// first info.
        /// </summary>
        IFluentPageTypeOptionsBuilder WithContentProperty(string internalName, PageTypePropertyInfo pageTypePropertyInfo);
        IFluentPageTypeOptionsBuilder WithBlockProperty(Guid blockId, JToken value);
        PageTypeData AsPageTypeData();
        PageWithNavigationCreationRequest AsCreationRequest();
    }
}
