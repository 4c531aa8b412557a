/*
 * Main step of the page collection chain, reached after id and title. Layout methods return an
 * attachable layout builder typed with this interface, so that builder can hand control back here.
 * Other options return this interface directly to keep chaining. AsPageCollectionData and
 * AsCreationRequest end the chain.
 */
using Newtonsoft.Json.Linq;
using Calrara.Fx.Layouts;
using Calrara.WebContentManagement.Models.CalraraWCMEnums;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using System;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public interface IFluentPageCollectionRootBuilder
    {
        IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayout(Guid layoutId);
        IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayoutFromJsonString(string layoutJson);
        IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayoutFromJsonFile(string absolutJsonFilePath);
        IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayoutFromDefinition(Calrara.Fx.Models.Layouts.Layout layout);
        /// <summary>
        /// Opens the page creation options sub-chain; its Attach returns here.
        /// </summary>
        IFluentPageCollectionPageCreationOptions WithPageCreationOptions();
        IFluentPageCollectionRootBuilder WithActivityPoint(ActivityActionTypes activityActionType, int points);
        IFluentPageCollectionRootBuilder WithNotificationReset();
        IFluentPageCollectionRootBuilder WithActivityTracking();
        IFluentPageCollectionRootBuilder WithAvailablePageType(PageId id);
        /// <summary>
        /// The value is stored in the collection's property bag under a key built from the block
        /// id.
        /// </summary>
        IFluentPageCollectionRootBuilder WithBlockProperty(Guid blockId, JToken value);
        PageCollectionData AsPageCollectionData();
        /// <summary>
        /// Wraps the collection data in a creation request with an empty navigation position and
        /// the given URL segment.
        /// </summary>
        PageWithNavigationCreationRequest AsCreationRequest(string urlSegment, ChildStructureType childStructureType);
    }
}
