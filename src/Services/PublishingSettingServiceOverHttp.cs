/*
 * Implements the publishing setting service by sending each call to the WCM service through a
 * configured HTTP client. Each public method passes the request task from the nested transport
 * class to UnpackHttpResponse, which awaits the ApiResponse envelope, throws when the envelope
 * reports failure and otherwise returns its data. Add, Update and Delete post JSON bodies, Get
 * passes the setting name as a query parameter, and GetAll sends a plain GET. The service builds
 * one transport in its constructor and uses it for every call.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using static Calrara.WebContentManagement.Fx.Services.HttpContract.PublishingSetting;
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients.Calrara;
using Calrara.Fx.Models.Shared;
using Setting = Calrara.WebContentManagement.Models.PublishingSetting.PublishingSetting;

namespace Calrara.WebContentManagement.Fx.Services
{
    /// <summary>
    /// Publishing settings over the content service client; error responses become
    /// HttpRequestException instead of reaching callers.
    /// </summary>
    internal class PublishingSettingServiceOverHttp : IPublishingSettingService
    {
        public PublishingSettingServiceOverHttp(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
        {
            // The transport is built once here and shared by all calls on this instance.
            PublishingSettingApiHttpClient = new PublishingSettingServiceHttpClient(wcmHttpClient);
        }

        public async ValueTask<Setting> Add(string settingName, string jsonValue)
        {
            // nameof(Add) goes into the failure message, so an error reads
            // "PublishingSettingServiceOverHttp_Add received error in http response..." and names
            // the public method.
            return await UnpackHttpResponse(PublishingSettingApiHttpClient.Add(settingName, jsonValue), nameof(Add));
        }

        public async ValueTask<Setting> GetAsync(string settingName)
        {
            return await UnpackHttpResponse(PublishingSettingApiHttpClient.Get(settingName), nameof(GetAsync));
        }

        public async ValueTask<IList<Setting>> GetAllAsync()
        {
            return await UnpackHttpResponse(PublishingSettingApiHttpClient.GetAll(), nameof(GetAllAsync));
        }

        public async ValueTask<Setting> Update(Setting updatedSetting)
        {
            return await UnpackHttpResponse(PublishingSettingApiHttpClient.Update(updatedSetting), nameof(Update));
        }

        public async ValueTask<Setting> Delete(Setting settingToDelete)
        {
            return await UnpackHttpResponse(PublishingSettingApiHttpClient.Delete(settingToDelete), nameof(Delete));
        }

        /// <summary>
        /// Turns an unsuccessful ApiResponse into HttpRequestException, naming the calling method,
        /// response code and error message; on success the Data is returned as is.
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            // Awaiting here lets exceptions from the transport, such as a failed send or an
            // unreadable body, pass up unchanged; only an envelope with Success false becomes the
            // HttpRequestException below.
            var response = await responseTask;
            if (!response.Success)
            {
                throw new HttpRequestException(
                    $"{nameof(PublishingSettingServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {response.ResponseCode}, msg: {response.ErrorMessage}");
            }
            return response.Data;
        }

        private PublishingSettingServiceHttpClient PublishingSettingApiHttpClient { get; }

        /// <summary>
        /// Thin transport layer that only sends the requests and reads the ApiResponse envelope;
        /// status checks are left to UnpackHttpResponse.
        /// </summary>
        private class PublishingSettingServiceHttpClient : Interface
        {
            public PublishingSettingServiceHttpClient(IConfiguredHttpClient<WcmServiceApi> wcmHttpClient)
            {
                WcmHttpClient = wcmHttpClient;
            }

            public async ValueTask<ApiResponse<Setting>> Add(string settingName, string jsonValue)
            {
                // The body is read as the envelope whatever the HTTP status code, so only the
                // envelope's Success flag decides the outcome later. The new Setting carries just
                // the name and the JSON value, and its Id is left 0.
                return await (await WcmHttpClient.PostAsJsonAsync(Routes.CreatePublishingSetting, new Setting { Name = settingName, JsonValue = jsonValue })).Content
                    .ReadAsJsonAsync<ApiResponse<Setting>>();
            }

            public async ValueTask<ApiResponse<Setting>> Get(string settingName)
            {
                // The setting name travels as the settingName query parameter, not in a body.
                return await (await WcmHttpClient.AddQueryParameters("settingName", settingName).GetAsync(Routes.GetPublishingSetting)).Content
                    .ReadAsJsonAsync<ApiResponse<Setting>>();
            }

            public async ValueTask<ApiResponse<IList<Setting>>> GetAll()
            {
                return await (await WcmHttpClient.GetAsync(Routes.GetAllPublishingSetting)).Content
                    .ReadAsJsonAsync<ApiResponse<IList<Setting>>>();
            }

            public async ValueTask<ApiResponse<Setting>> Update(Setting updatedSetting)
            {
                // The whole setting, including its Id, is posted as the JSON body.
                return await (await WcmHttpClient.PostAsJsonAsync(Routes.UpdatePublishingSetting, updatedSetting)).Content
                    .ReadAsJsonAsync<ApiResponse<Setting>>();
            }

            public async ValueTask<ApiResponse<Setting>> Delete(Setting settingToDelete)
            {
                // Delete is also a POST and sends the whole setting as its body, not just its name
                // or id.
                return await (await WcmHttpClient.PostAsJsonAsync(Routes.DeletePublishingSetting, settingToDelete)).Content
                    .ReadAsJsonAsync<ApiResponse<Setting>>();
            }

            private IConfiguredHttpClient<WcmServiceApi> WcmHttpClient { get; }
        }
    }
}
