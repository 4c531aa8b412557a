using Calrara.Fx.Models.Language;
using Calrara.Fx.Models.Manifests;
using Calrara.Fx.Models.TargetingFilter;
using Calrara.WebContentManagement.Models.Variations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    using Variation = global::Calrara.WebContentManagement.Models.Variations.Variation;

    /// <summary>
    /// Service for performing operations on Variations
    /// </summary>
    public interface IVariationsService
    {
        /// <summary>
        /// Adds a news new variation.
        /// </summary>
        /// <param name="displayNames">Multilingual name of page variation.</param>
        /// <param name="urlSegment">UrlSegment of page variation</param>
        /// <param name="targetingFilterData">TargetingFilterData</param>
        /// <param name="icon">The icon for the variation</param>
        /// <param name="author">The author creating the variation. If this is not set, the current author is used.</param>
        /// <returns>The added variation</returns>
        ValueTask<Variation> Add(MultilingualString displayNames, string urlSegment, TargetingFilterData targetingFilterData, IconBase icon, string author=null);

        /// <summary>
        /// Gets all existing variations.
        /// </summary>
        /// <returns>An of list variations with base data only</returns>
        ValueTask<IList<Variation>> GetAsync();

        /// <summary>
        /// Gets all existing variations for a specific publishing app.
        /// </summary>
        /// <param name="publishingAppId">The Unique identifier for the publishing app</param>
        /// <returns>A list of variations for a given publishing app</returns>
        ValueTask<IList<Variation>> GetAsync(Guid? publishingAppId);

        /// <summary>
        /// Gets all existing variations for publishing apps.
        /// </summary>
        /// <param name="publishingAppIds">The Unique identifiers for the publishing apps</param>
        /// <returns>Dictionary keyed by publishing app with list of variations as value</returns>
        ValueTask<Dictionary<Guid, IList<Variation>>> GetAsync(Guid[] publishingAppIds);

        /// <summary>
        /// Gets the default variation.
        /// </summary>
        ValueTask<Variation> GetDefaultAsync();

        /// <summary>
        /// Gets the default variation
        /// </summary>
        /// <param name="publishingAppId">Unique identifier for the publishing app</param>
        ValueTask<Variation> GetDefaultAsync(Guid publishingAppId);

        /// <summary>
        /// Updates the variation.
        /// </summary>
        ValueTask<Variation> Update(Variation updatedVariation);

        /// <summary>
        /// Deletes the variation.
        /// </summary>
        ValueTask<Variation> Delete(Variation variationToDelete);

        /// <summary>
        /// Update the page Navigation Topic ID when property is changed in a variation.
        /// </summary>
        ValueTask UpdatePageTopicIdWhenVariationsRoutePropertyChanged();
    }
}
