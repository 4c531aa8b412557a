/*
 * Builds a PageCollectionData through a fluent chain that begins with Define, then goes through
 * id, then title, then any number of root options. One builder instance implements every step
 * interface and returns itself, so every call mutates the same data object. Layout calls hand off
 * to an AttachableLayoutBuilder that returns to this builder. The chain ends with
 * AsPageCollectionData or the obsolete AsCreationRequest.
 */
using System;
using Newtonsoft.Json.Linq;
using Calrara.Fx.Layouts;
using Calrara.Fx.Models.Language;
using Calrara.WebContentManagement.Models.CalraraWCMEnums;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;

namespace Calrara.WebContentManagement.Fx.Builders
{
    /// <summary>
    /// WithId and WithTitle are implemented explicitly, so they can only be reached through the
    /// step interfaces, which keeps the order set by Define.
    /// </summary>
    public class PageCollectionBuilder : IFluentPageCollectionIdBuilder, IFluentPageCollectionTitleBuilder, IFluentPageCollectionRootBuilder, IFluentPageCollectionPageCreationOptions
    {
        /// <summary>
        /// The one data object that every step mutates and AsPageCollectionData returns as is, so
        /// calls made after it is returned still change it.
        /// </summary>
        private PageCollectionData _pageCollection;

        public PageCollectionBuilder()
        {
            _pageCollection = new PageCollectionData();
        }

        public static IFluentPageCollectionIdBuilder Define()
        {
            return new PageCollectionBuilder();
        }

        IFluentPageCollectionTitleBuilder IFluentPageCollectionIdBuilder.WithId(System.Guid id)
        {
            // The id is not kept in a field; it lives only in the property bag under "uniqueId".
            _pageCollection.PropertyBag.Add("uniqueId", id);

            return this;
        }

        IFluentPageCollectionRootBuilder IFluentPageCollectionTitleBuilder.WithTitle(string title)
        {
            _pageCollection.Title = title;

            return this;
        }

        public IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayout(Guid layoutId)
        {
            // Rejects the id through IsNullThrow with this message before any layout builder is
            // created.
            layoutId.IsNullThrow("WithLayout error > Guid is null or empty");
            var builder = new AttachableLayoutBuilder<IFluentPageCollectionRootBuilder>(this, layoutId);
            // The layout is assigned at once, so the collection holds it even if the layout
            // builder's attach step is never called.
            _pageCollection.Layout = builder.Layout;
            return builder;
        }

        public IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayoutFromJsonString(string layoutJson)
        {
            var builder = new AttachableLayoutBuilder<IFluentPageCollectionRootBuilder>(this, layoutJson);
            _pageCollection.Layout = builder.Layout;
            return builder;
        }

        public IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayoutFromJsonFile(string absolutJsonFilePath)
        {
            // Checks the path first so that a missing file fails with this message before
            // ReadAllText runs.
            System.IO.File.Exists(absolutJsonFilePath).IsThrow(false, $"Cant find jsonfile on path: {absolutJsonFilePath}");
            var jsonContent = System.IO.File.ReadAllText(absolutJsonFilePath);
            var builder = new AttachableLayoutBuilder<IFluentPageCollectionRootBuilder>(this, jsonContent);
            _pageCollection.Layout = builder.Layout;
            return builder;
        }

        public IFluentAttachableLayoutBuilder<IFluentPageCollectionRootBuilder> WithLayoutFromDefinition(Calrara.Fx.Models.Layouts.Layout layout)
        {
            // Requires an owner layout id on the definition before the layout is wrapped.
            layout.Definition.OwnerLayoutId.IsNullThrow("The OwnerLayoutId is null");
            var builder = new AttachableLayoutBuilder<IFluentPageCollectionRootBuilder>(this, layout);
            _pageCollection.Layout = builder.Layout;
            return builder;
        }

        /// <summary>
        /// Returns the same instance under the options interface, so creation options write to the
        /// same data.
        /// </summary>
        public IFluentPageCollectionPageCreationOptions WithPageCreationOptions()
        {
            return this;
        }

        public IFluentPageCollectionRootBuilder WithActivityPoint(ActivityActionTypes activityActionType, int points)
        {
            // Settings are created on the first call, with points enabled; later calls only add
            // entries.
            if (_pageCollection.ActivityPointSettings.IsNull())
            {
                _pageCollection.ActivityPointSettings = new ActivityPointSettings()
                {
                    EnableActivityPoints = true
                };
            }
            // Keyed by the enum's integer value.
            _pageCollection.ActivityPointSettings.PointsPerActivity.Add((int)activityActionType, points);
            return this;
        }

        public IFluentPageCollectionRootBuilder WithBlockProperty(Guid blockId, JToken value)
        {
            // The key is the Guid's string in lowercase after a fixed prefix, so a block id whose
            // string starts with "ab12" gives a key starting "blockprop-ab12".
            _pageCollection.PropertyBag.Add($"blockprop-{blockId.ToString().ToLower()}", value);
            return this;
        }

        public IFluentPageCollectionRootBuilder WithNotificationReset()
        {
            _pageCollection.EnableNotificationReset = true;

            return this;
        }
        public IFluentPageCollectionRootBuilder WithActivityTracking()
        {
            _pageCollection.EnableActivityTracking = true;

            return this;
        }

        public IFluentPageCollectionRootBuilder WithAvailablePageType(PageId id)
        {
            // Skips ids already listed, so adding the same page type twice keeps one entry.
            if (_pageCollection.AvailablePageTypes.Contains((int)id).Is(false))
            {
                _pageCollection.AvailablePageTypes.Add((int)id);
            }

            return this;
        }

        public PageCollectionData AsPageCollectionData()
        {
            return _pageCollection;
        }

        [Obsolete]
        public PageWithNavigationCreationRequest AsCreationRequest(string urlSegment, ChildStructureType childStructureType)
        {
            // PageData references _pageCollection itself, so setting ChildStructureType through
            // the cast below also changes the builder's data.
            var creationRequest = new PageWithNavigationCreationRequest()
            {
                PageData = _pageCollection,
                UrlSegment = urlSegment,
                Position = new Models.Navigation.NavigationPosition()
                {
                    After = null,
                    Before = null,
                    Parent = null
                }
            };
            (creationRequest.PageData as PageCollectionData).ChildStructureType = childStructureType;
            return creationRequest;
        }

        public IFluentPageCollectionPageCreationOptions WithDialogTitle(MultilingualString title)
        {
            // This and the other creation options write into PageCreationSettings on the
            // collection data.
            _pageCollection.PageCreationSettings.CreationDialogTitle = title;
            return this;
        }

        public IFluentPageCollectionPageCreationOptions WithAutoPublish()
        {
            _pageCollection.PageCreationSettings.AutoPublish = true;
            return this;
        }

        public IFluentPageCollectionPageCreationOptions WithShowProperties()
        {
            _pageCollection.PageCreationSettings.ShowProperties = true;
            return this;
        }

        public IFluentPageCollectionPageCreationOptions WithHideUrl()
        {
            // Unlike the other options, this one switches a setting off.
            _pageCollection.PageCreationSettings.ShowUrl = false;
            return this;
        }

        /// <summary>
        /// Leaves the options sub-chain by returning the same instance as the root builder.
        /// </summary>
        public IFluentPageCollectionRootBuilder Attach()
        {
            return this;
        }
    }
}
