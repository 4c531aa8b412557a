/*
 * Asks the WCM service API over HTTP which user roles are authorized on a page and which resources
 * a user may reach within given app instances. Getting page roles takes two calls in a fixed
 * order: the page is fetched by id, then its unpacked model is serialized as JSON and posted to
 * the permissions endpoint. Both public methods pass their JSON envelope through one helper that
 * throws when the envelope reports failure and otherwise returns its payload.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Models.Identities;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Services;
using Calrara.WebContentManagement.Models.Pages;
using Calrara.WebContentManagement.Models.Security;
using Newtonsoft.Json;
using WcmServiceApi = Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara.WcmServiceApi;

namespace Calrara.WebContentManagement.Fx.Page
{
    /// <summary> 
    /// Over http implementation of IPagePermissionService
    /// </summary>
    internal class PagePermissionServiceOverHttp : IPagePermissionService
    {
        /// <summary>
        /// The single client used for every request in this class, supplied by the constructor.
        /// </summary>
        private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagePermissionServiceOverHttp"/> class.
        /// </summary> 
        public PagePermissionServiceOverHttp(
          IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
        {
            WcmHttpClient = wcmHttpClient;
        }

        /// <inheritdoc/>
        public async ValueTask<Dictionary<string, bool>> GetAuthorizedUserRolesAsync(PageId pageId)
        {
            // First get the page.
            var pageResponse = (await WcmHttpClient
              .AddQueryParameters("pageId", pageId.ToString())
              .GetAsync("api/page"))
              .Content.ReadAsJsonAsync<ApiResponse<Calrara.WebContentManagement.Models.Pages.Page>>();

            // Get rights based on page model.
            StringContent content = new StringContent(JsonConvert.SerializeObject(await UnpackHttpResponse(pageResponse, nameof(GetAuthorizedUserRolesAsync))), Encoding.UTF8, "application/json");
            // The page model from the first call becomes the body here, so a failed page fetch
            // throws before this request is sent; unlike the fetch, this call runs with
            // RunAsCurrentUser(true).
            var response = (await WcmHttpClient.RunAsCurrentUser(true).PostAsync("api/pagepermission/getpermissions", content))
              .Content.ReadAsJsonAsync<ApiResponse<Dictionary<string, bool>>>();

            return await UnpackHttpResponse(response, nameof(GetAuthorizedUserRolesAsync));
        }

        public async ValueTask<UserAuthorizedResources> GetUserAuthorizedResourcesAsync(UserIdentity userIdentity, List<Guid> appInstanceIds)
        {
            // The identity travels as a query parameter, while the app instance ids are sent as
            // the JSON body.
            var response = (await WcmHttpClient
              .AddQueryParameters("userIdentity", userIdentity)
              .PostAsJsonAsync("api/pagepermission/userauthorizedresources", appInstanceIds)).Content
              .ReadAsJsonAsync<ApiResponse<UserAuthorizedResources>>();

            return await UnpackHttpResponse(response, nameof(GetUserAuthorizedResourcesAsync));
        }

        /// <summary>
        /// Awaits the deserialized envelope; when Success is false it throws HttpRequestException
        /// with the calling method's name, the response code and the error message, otherwise it
        /// returns Data as given.
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException($"{nameof(PageServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
            return response.Data;
        }
    }
}
