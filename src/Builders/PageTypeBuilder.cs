/*
 * Builds a PageTypeData through a fluent chain that begins with Define, then goes through id, then
 * title, then options. A single instance implements all three step interfaces and returns itself,
 * so all calls mutate one data object. Layout calls hand off to an AttachableLayoutBuilder that
 * returns to this builder. The chain ends with AsPageTypeData or AsCreationRequest, which reuses
 * the stored id.
 */
using Newtonsoft.Json.Linq;
using Calrara.Fx.Layouts;
using Calrara.Fx.Models.Language;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Pages.HttpContractModels;
using System;
using System.Collections.Generic;

namespace Calrara.WebContentManagement.Fx.Builders
{
    public class PageTypeBuilder : IFluentPageTypeIdBuilder, IFluentPageTypeTitleBuilder, IFluentPageTypeOptionsBuilder
    {
        /// <summary>
        /// Kept apart from the property bag because AsCreationRequest builds the URL segment from
        /// it.
        /// </summary>
        private Guid _id;
        private PageTypeData _pageType;
        public PageTypeBuilder()
        {
            _pageType = new PageTypeData();
        }

        public static IFluentPageTypeIdBuilder Define()
        {
            return new PageTypeBuilder();
        }

        /// <summary>
        /// Public, unlike in PageCollectionBuilder, so it can be called directly on the class and
        /// not only in chain order.
        /// </summary>
        public IFluentPageTypeTitleBuilder WithId(System.Guid id)
        {
            _id = id;
            // Stores the id in the property bag under "uniqueId", as PageCollectionBuilder does.
            _pageType.PropertyBag.Add("uniqueId", _id);

            return this;
        }

        public IFluentPageTypeOptionsBuilder WithTitle(MultilingualString title)
        {
            _pageType.Title = title;
            return this;
        }

        public IFluentPageTypeOptionsBuilder WithContentProperty(string internalName, PageTypePropertyInfo pageTypePropertyInfo)
        {
            // The dictionary is created on the first content property.
            if (_pageType.AvailableContentProperties.IsNull())
            {
                _pageType.AvailableContentProperties = new Dictionary<string, PageTypePropertyInfo>();
            }
         
            // A second call with the same name is ignored without error, so the first info wins.
            if (_pageType.AvailableContentProperties.ContainsKey(internalName).Is(false))
            {
                _pageType.AvailableContentProperties.Add(internalName, pageTypePropertyInfo);
            }
            return this;
        }
        public IFluentPageTypeOptionsBuilder WithBlockProperty(Guid blockId, JToken value)
        {
            // Same key scheme as PageCollectionBuilder: the prefix followed by the lowercased
            // block id.
            _pageType.PropertyBag.Add($"blockprop-{blockId.ToString().ToLower()}", value);
            return this;
        }
        public IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayout(Guid layoutId)
        {
            layoutId.IsNullThrow("WithLayout error > Guid is null or empty");
            var builder = new AttachableLayoutBuilder<IFluentPageTypeOptionsBuilder>(this, layoutId);
            // Assigned at once, so the page type holds the layout even if the attach step is never
            // called.
            _pageType.Layout = builder.Layout;
            return builder;
        }
        public IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayoutFromJsonString(string layoutJson)
        {
            var builder = new AttachableLayoutBuilder<IFluentPageTypeOptionsBuilder>(this, layoutJson);
            _pageType.Layout = builder.Layout;
            return builder;
        }

        public IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayoutFromJsonFile(string absolutJsonFilePath)
        {
            // Checks the path first so that a missing file fails with this message before
            // ReadAllText runs.
            System.IO.File.Exists(absolutJsonFilePath).IsThrow(false, $"Cant find jsonfile on path: {absolutJsonFilePath}");
            var jsonContent = System.IO.File.ReadAllText(absolutJsonFilePath);
            var builder = new AttachableLayoutBuilder<IFluentPageTypeOptionsBuilder>(this, jsonContent);
            _pageType.Layout = builder.Layout;
            return builder;
        }

        public IFluentAttachableLayoutBuilder<IFluentPageTypeOptionsBuilder> WithLayoutFromDefinition(Calrara.Fx.Models.Layouts.Layout layout)
        {
            layout.Definition.OwnerLayoutId.IsNullThrow("The OwnerLayoutId is null");
            var builder = new AttachableLayoutBuilder<IFluentPageTypeOptionsBuilder>(this, layout);
            _pageType.Layout = builder.Layout;
            return builder;
        }

        public PageTypeData AsPageTypeData()
        {
            return _pageType;
        }

        /// <summary>
        /// Builds the URL segment from _id; if WithId was never called, the segment uses
        /// Guid.Empty's string.
        /// </summary>
        public PageWithNavigationCreationRequest AsCreationRequest()
        {
            // The request wraps the same _pageType object, with every navigation position left
            // null.
            var creationRequest = new PageWithNavigationCreationRequest()
            {
                PageData = _pageType,
                UrlSegment = $"pagetype-{_id}",
                Position = new Models.Navigation.NavigationPosition()
                {
                    After = null,
                    Before = null,
                    Parent = null
                }
            };
            return creationRequest;
        }
    }
}
