using Calrara.Fx.Models.Identities;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// The returned dictionary maps role names to whether the current user holds each role on the
    /// page.
    /// </summary>
    public interface IPagePermissionService
    {
        /// <summary>
        /// Keyed by role; the result is for the single page that is passed in.
        /// </summary>
        ValueTask<Dictionary<string, bool>> GetAuthorizedUserRolesAsync(PageId pageId);

       /// <summary>
        /// Get a user's authorized resources that has been authorized through authentication roles
        /// </summary>
        /// <param name="userIdentity">The user identity for which to fetch resources</param>
        /// <param name="appInstanceIds">AppInstanceIds for which to check if the user has an authentication role for</param>
        /// <returns>Returns a list of resources the provided user identity is authorized for</returns>
        ValueTask<UserAuthorizedResources> GetUserAuthorizedResourcesAsync(UserIdentity userIdentity, List<Guid> appInstanceIds);
    }
}
