using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.PublishingSetting;
using Calrara.WebContentManagement.Models.Variations;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        /// <summary>
        /// This groups the publishing setting contract with its routes.
        /// </summary>
        public class PublishingSetting
        {
            /// <summary>
            /// The contract for named publishing settings. Add takes the setting value as a JSON
            /// string, while Get looks a setting up by its name.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Adds a publishing setting. If any problem occurs during the insert, nothing is added. If the information in
                /// variationCreationRequest is null, or lacks expected information a failure status is returned from the method. 
                /// </summary>
                /// <param name="settingName">The name of the setting</param>
                /// <param name="jsonValue">The stringified json to set as value for the provided setting</param>
                /// <returns>
                /// The added publishing setting(or not if there was a problem during the insert)
                /// </returns>
                ValueTask<ApiResponse<Models.PublishingSetting.PublishingSetting>> Add(string settingName, string jsonValue);

                /// <summary>
                /// Deletes a publishing setting. If any problem occurs during the deletion, nothing is deleted. If a variation with the specified
                /// publishingSetting is not found, a failure status is returned from the method. 
                /// </summary>
                /// <param name="settingToDelete">Setting object with the information of the setting that is to be deleted</param>
                /// <returns>
                /// The deleted variation or null if there was a problem
                /// </returns>
                ValueTask<ApiResponse<Models.PublishingSetting.PublishingSetting>> Delete(Models.PublishingSetting.PublishingSetting settingToDelete);

                /// <summary>
                /// Retrieves a publishing setting based on the named setting
                /// </summary>
                /// <param name="settingName">The setting name to retrieve a setting for</param>
                /// <returns>A publishing setting or a failure code</returns>
                ValueTask<ApiResponse<Models.PublishingSetting.PublishingSetting>> Get(string settingName);

                /// <summary>
                /// Updates an existing publishing setting in the eco system. The setting that has the same id as the setting in the parameter gets updated
                /// with the values from the parameter 
                /// </summary>
                /// <param name="updatedSetting">The updated setting instance to put in the system - all values on the updatedSetting that should not be updated should be returned from the setting method.</param>
                /// <returns>The updated setting, or a failure code</returns>
                ValueTask<ApiResponse<Models.PublishingSetting.PublishingSetting>> Update(Models.PublishingSetting.PublishingSetting updatedSetting);
            }

            /// <summary>
            /// Contains the routes to the variation controller and methods
            /// </summary>
            public static class Routes
            {
                /// <summary>
                /// This is the base route for every publishing setting route below.
                /// </summary>
                public const string BaseRoute                      = "api/publishingsetting";

                /// <summary>
                /// Getting a setting by name uses the bare base route.
                /// </summary>
                public const string GetPublishingSetting           = BaseRoute;
                public const string CreatePublishingSetting        = BaseRoute + "/create";
                public const string UpdatePublishingSetting        = BaseRoute + "/update";
                public const string DeletePublishingSetting        = BaseRoute + "/delete";
                /// <summary>
                /// This route returns every setting. The Interface above has no method for it.
                /// </summary>
                public const string GetAllPublishingSetting        = BaseRoute + "/getall";
            }
        }
    }
}
