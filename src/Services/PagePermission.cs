using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Models.Navigation;
using Calrara.WebContentManagement.Models.PagePermission;
using Calrara.WebContentManagement.Models.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public partial class HttpContract
    {
        /// <summary>
        /// This groups the page permission contract with its routes.
        /// </summary>
        public class PagePermission
        {
            /// <summary>
            /// The contract for page permissions. Both inheritance methods act relative to the
            /// parent of the page's navigation node.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Breaks permission inheritance - uses page navigation node parent to break permission inheritance.
                /// </summary>
                /// <param name="request">A request object containing information about the page and node</param>
                /// <returns></returns>
                ValueTask<ApiResponse<PagePermissionResponse>> BreakPermissionInheritance(IPageNavigationNode request);

                /// <summary>
                /// Inherits permission - uses page navigation node parent to inherit permission. 
                /// </summary>
                /// <param name="request">A request object containing information about the page and node </param>
                /// <returns></returns>
                ValueTask<ApiResponse<PagePermissionResponse>> InheritPermission(IPageNavigationNode request);

                /// <summary>
                /// Get page authorized resource for a user.
                /// </summary>
                /// <param name="userIdentity">User's identity.</param>
                /// <param name="appInstanceIds">List of publishing app ids to get get resource for.</param>
                /// <returns>User authorized resources info object</returns>
                ValueTask<ApiResponse<UserAuthorizedResources>> GetUserAuthorizedResources(string userIdentity, List<Guid> appInstanceIds);
            }

            /// <summary>
            /// Contains the routes to the Page Permission functions
            /// </summary>
            public static class Routes
            {
                public const string BaseRoute                = "api/pagepermission";
                /// <summary>
                /// This route serves BreakPermissionInheritance.
                /// </summary>
                public const string BreakInheritance         = BaseRoute + "/break";
                /// <summary>
                /// This route serves InheritPermission.
                /// </summary>
                public const string Inherit                  = BaseRoute + "/inherit";
                public const string UserAuthorizedResources  = BaseRoute + "/userauthorizedresources";
                /// <summary>
                /// These two permission query routes have no methods in the Interface above.
                /// </summary>
                public const string GetPermissions           = BaseRoute + "/getpermissions";
                public const string GetHigherAuthorPermissions = BaseRoute + "/gethigherauthorpermissions";
            }
        }
    }
}
