using Calrara.WebContentManagement.Models.PublishingSetting;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// Service for performing operations related to PublishingSettings
    /// </summary>
    public interface IPublishingSettingService
    {
        /// <summary>
        /// Add new publishing setting
        /// </summary>
        ValueTask<PublishingSetting> Add(string settingName, string jsonValue);
        /// <summary>
        /// Gets a publishing setting with the PublishingSettingName.
        /// </summary>
        ValueTask<PublishingSetting> GetAsync(string settingName);
        /// <summary>
        /// Updates the publishing setting.
        /// </summary>
        ValueTask<PublishingSetting> Update(PublishingSetting updatedSetting);
        /// <summary>
        /// Deletes the publishing setting.
        /// </summary>
        ValueTask<PublishingSetting> Delete(PublishingSetting settingToDelete);
        /// <summary>
        /// Gets a list of publishing settings
        /// </summary>
        ValueTask<IList<PublishingSetting>> GetAllAsync();
    }
}
