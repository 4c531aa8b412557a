using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.Navigation.HttpContractModels;
using Calrara.WebContentManagement.Models.Variations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        /// <summary>
        /// This groups the language variation contract with its routes.
        /// </summary>
        public class Variation
        {
            /// <summary>
            /// The contract for language variations. Get is overloaded on Guid[] and Guid?, so a
            /// bare null argument is ambiguous between the two and needs a cast.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Adds a variation. If any problem occurs during the insert, nothing is added. If the information in
                /// variationCreationRequest is null, or lacks expected information a failure status is returned from the method. 
                /// </summary>
                /// <param name="variationCreationRequest">Information about the variation that should be added</param>
                /// <returns>
                /// The added variation(or not if there was a problem during the insert)
                /// </returns>
                ValueTask<ApiResponse<Models.Variations.Variation>> Add(VariationCreationRequest variationCreationRequest);

                /// <summary>
                /// Deletes a variation. If any problem occurs during the deletion, nothing is deleted. If a variation with the specified
                /// id is not found, a failure status is returned from the method. 
                /// </summary>
                /// <param name="variationToDelete">Variation object with the information of the variation that is to be deleted</param>
                /// <returns>
                /// The deleted variation or null if there was a problem
                /// </returns>
                ValueTask<ApiResponse<Models.Variations.Variation>> Delete(Models.Variations.Variation variationToDelete);

                /// <summary>
                /// Retrieves all the variations within all publishing applications/if a specific publishing app id has been parsed in then only the variations within that publishing app
                /// </summary>
                /// <param name="publishingAppIds">optional, if specficied, get variations for a specific app</param>
                /// <returns>A list of variations or a failure code</returns>
                ValueTask<ApiResponse<Dictionary<Guid, IList<Models.Variations.Variation>>>> Get(Guid[] publishingAppIds = null);

                /// <summary>
                /// Retrieves all variations within a publishing application, specified by the id from the parameter.
                /// </summary>
                /// <param name="publishingAppId">optional, the publishing app id to get variations for - is default GUID of temporary app is not provided
                /// to get variations within the currently active site/publishing app. </param>
                /// <returns>A list of variations or a failure code</returns>
                ValueTask<ApiResponse<IList<Models.Variations.Variation>>> Get(Guid? publishingAppId = null);

                /// <summary>
                /// Updates an existing variation in the eco system. The variation that has the same id as the variation in the parameter gets updated
                /// with the values from the parameter 
                /// </summary>
                /// <param name="updatedVariation">The updated variation instance to put in the system - all values on the updatedVariation that should not be updated should be returned from the <see cref="Get"/> method.</param>
                /// <returns>The updated variation, or a failure code</returns>
                ValueTask<ApiResponse<Models.Variations.Variation>> Update(Models.Variations.Variation updatedVariation);
            }

            /// <summary>
            /// Contains the routes to the variation controller and methods
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute                      = "api/variation";

                /// <summary>
                /// Getting variations uses the bare base route.
                /// </summary>
                public const string GetVariation                   = BaseRoute;
                /// <summary>
                /// This route serves the Get overload that takes several publishing app ids and
                /// returns a dictionary keyed by app id.
                /// </summary>
                public const string GetVariationFromAppIds         = BaseRoute + "/byappids";
                public const string CreateVariation                = BaseRoute + "/create";
                public const string UpdateVariation                = BaseRoute + "/update";
                public const string DeleteVariation                = BaseRoute + "/delete";
                /// <summary>
                /// This is a property-level update, separate from the full update route
                /// UpdateVariation. The Interface above has no method for it.
                /// </summary>
                public const string UpdateVariationRouteChange     = BaseRoute + "/update/property";
            }
        }
    }
}
