/*
 * Creates, deletes, lists and updates variations through WCM service routes, and triggers a
 * route-property maintenance call. Public methods build the request where one is needed and hand
 * the call to the nested VariationServiceHttpClient, which sends it and returns the ApiResponse
 * envelope. Two UnpackHttpResponse overloads then throw HttpRequestException when Success is
 * false; the generic overload returns Data, and the other overload returns nothing.
 * GetDefaultAsync reuses GetAsync and picks the first variation flagged IsDefault. The only state
 * is the configured HTTP client held by the nested client.
 */
using Calrara.Fx.Http.Preconfigured.HttpClients;
using Calrara.Fx.Models.Shared;
using Calrara.WebContentManagement.Fx.Http.Preconfigured.HttpClients;
using Calrara.WebContentManagement.Fx.Services;
using static Calrara.WebContentManagement.Fx.Services.HttpContract.Variation;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WebContentManagement.Fx.Variation
{
    internal class VariationsServiceOverHttp : IVariationsService
    {
        private VariationServiceHttpClient VariationApiHttpClient { get; }

        public VariationsServiceOverHttp(IConfiguredHttpClient<Http.Preconfigured.HttpClients.Calrara.WcmServiceApi> wcmhttpclient)
        {
            VariationApiHttpClient = new VariationServiceHttpClient(wcmhttpclient);
        }

        public async ValueTask<WebContentManagement.Models.Variations.Variation> Add(Calrara.Fx.Models.Language.MultilingualString displayNames, string urlSegment, Calrara.Fx.Models.TargetingFilter.TargetingFilterData? targetingFilterData, Calrara.Fx.Models.Manifests.IconBase? icon, string? author = null)
        {
            // The arguments are copied onto the creation request unchanged. When no author is
            // passed, Author is sent as null.
            VariationCreationRequest variationCreationRequest = new()
            {
                DisplayNames = displayNames,
                Icon = icon,
                TargetingFilterData = targetingFilterData,
                Author = author,
                UrlSegment = urlSegment
            };
            
            return await UnpackHttpResponse(VariationApiHttpClient.Add(variationCreationRequest), nameof(Add));
        }

        public async ValueTask<WebContentManagement.Models.Variations.Variation> Delete(WebContentManagement.Models.Variations.Variation variationToDelete)
        {
            return await UnpackHttpResponse(VariationApiHttpClient.Delete(variationToDelete), nameof(Delete));
        }
        
        public async ValueTask<IList<WebContentManagement.Models.Variations.Variation>> GetAsync()
        {
            // Guid.Empty is treated by the nested Get exactly like null, so the request goes out
            // with no AppInstanceId query parameter.
            return await UnpackHttpResponse(VariationApiHttpClient.Get(Guid.Empty), nameof(GetAsync));
        }

        public async ValueTask<IList<WebContentManagement.Models.Variations.Variation>> GetAsync(Guid? publishingAppId)
        {
            // Both null and Guid.Empty produce the same unparameterised GET as the parameterless
            // overload. Any other id is added as the AppInstanceId query parameter.
            return await UnpackHttpResponse(VariationApiHttpClient.Get(publishingAppId), nameof(GetAsync));
        }
        
        public async ValueTask<Dictionary<Guid, IList<WebContentManagement.Models.Variations.Variation>>> GetAsync(Guid[] publishingAppIds)
        {
            // The array overload resolves to the nested POST variant rather than the GET. The
            // result is keyed by Guid, one list per key as the service returns it.
            return await UnpackHttpResponse(VariationApiHttpClient.Get(publishingAppIds), nameof(GetAsync));
        }
        
        public async ValueTask<WebContentManagement.Models.Variations.Variation?> GetDefaultAsync()
        {
            var all = await GetAsync();
            // The ?. returns null if the list is null. If several variations are flagged default,
            // the first in service order wins; if none is flagged, the result is null.
            return all?.Where(v => v.IsDefault).FirstOrDefault();
        }
        
        public async ValueTask<WebContentManagement.Models.Variations.Variation?> GetDefaultAsync(Guid publishingAppId)
        {
            // The Guid converts implicitly to Guid?. Passing Guid.Empty therefore searches the
            // same unfiltered list as the parameterless overload.
            var all = await GetAsync(publishingAppId);
            return all?.Where(v => v.IsDefault).FirstOrDefault();
        }

        public async ValueTask<WebContentManagement.Models.Variations.Variation?> Update(WebContentManagement.Models.Variations.Variation updatedVariation)
        {
            return await UnpackHttpResponse(VariationApiHttpClient.Update(updatedVariation), nameof(Update));
        }

        public async ValueTask UpdatePageTopicIdWhenVariationsRoutePropertyChanged()
        {
            // This uses the non-generic overload because the route returns an ApiResponse without
            // Data. Success only completes the await, and failure throws.
            await UnpackHttpResponse(VariationApiHttpClient.UpdatePageTopicIdWhenVariationsRoutePropertyChanged(), nameof(UpdatePageTopicIdWhenVariationsRoutePropertyChanged));
        }

        /// <summary>
        /// The error text follows the same pattern as elsewhere, for example
        /// "VariationsServiceOverHttp_Delete received error in http response. ResponseCode: …".
        /// </summary>
        private async ValueTask<T> UnpackHttpResponse<T>(ValueTask<ApiResponse<T>> responseTask, string callingMethodName)
        {
            var resultObj = await responseTask;
            if(resultObj.Success == false)
                throw new HttpRequestException($"{nameof(VariationsServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {resultObj.ResponseCode}, msg: {resultObj.ErrorMessage}");

            return resultObj.Data!;
        }
        
        //In current form we do not need to use the result type for these update responses.
        private async ValueTask UnpackHttpResponse(ValueTask<ApiResponse> responseTask, string callingMethodName)
        {
            // Nothing is returned on success, so a caller learns of a failure only through the
            // exception.
            var resultObj = await responseTask;
            if(resultObj.Success == false)
                throw new HttpRequestException($"{nameof(VariationsServiceOverHttp)}_{callingMethodName} received error in http response. ResponseCode: {resultObj.ResponseCode}, msg: {resultObj.ErrorMessage}");
        }
       
        /// <summary>
        /// Holds the raw route calls; every method returns the deserialized ApiResponse unchecked,
        /// and the outer class does the success check.
        /// </summary>
        private class VariationServiceHttpClient : Interface
        {
            private IConfiguredHttpClient<Http.Preconfigured.HttpClients.Calrara.WcmServiceApi> WcmHttpClient { get; }

            public VariationServiceHttpClient(IConfiguredHttpClient<Http.Preconfigured.HttpClients.Calrara.WcmServiceApi> wcmHttpClient)
            {
                WcmHttpClient = wcmHttpClient;
            }
            
            public async ValueTask<ApiResponse<WebContentManagement.Models.Variations.Variation>> Add(VariationCreationRequest variationCreationRequest)
            {
                // Add, Delete and Update all POST a whole object as the JSON body. Delete sends
                // the full variation rather than an id alone.
                var response = await WcmHttpClient.PostAsJsonAsync(
                    "api/variation/create",
                    variationCreationRequest);
                return await response.Content.ReadAsJsonAsync<ApiResponse<WebContentManagement.Models.Variations.Variation>>();
            }

            public async ValueTask<ApiResponse<WebContentManagement.Models.Variations.Variation>> Delete(WebContentManagement.Models.Variations.Variation variationToDelete)
            {
                var response = await WcmHttpClient.PostAsJsonAsync(
                    $"api/variation/delete",
                    variationToDelete);
                
                return await response.Content.ReadAsJsonAsync<ApiResponse<WebContentManagement.Models.Variations.Variation>>();
            }

            public async ValueTask<ApiResponse<IList<WebContentManagement.Models.Variations.Variation>>> Get(Guid? publishingAppId)
            {
                var queryParameters = new Calrara.Fx.Http.Common.RequestConfiguration.HttpRequestConfigurationQueryParameters();
                // Both checks are needed so that null and Guid.Empty alike leave the query set
                // empty. Only a real id is added, in its default string form.
                if (publishingAppId.HasValue && publishingAppId != Guid.Empty)
                {
                    queryParameters.Add("AppInstanceId", publishingAppId.ToString()!);
                }
                // The query set is attached before GetAsync even when it is empty.
                var response = await WcmHttpClient.AddQueryParameters(queryParameters).GetAsync(
                        $"api/variation");
                return await response.Content.ReadAsJsonAsync<ApiResponse<IList<WebContentManagement.Models.Variations.Variation>>>();
            }
            
            public async ValueTask<ApiResponse<Dictionary<Guid, IList<WebContentManagement.Models.Variations.Variation>>>> Get(Guid[] publishingAppIds)
            {
                // This is the same "api/variation" path as the single-app GET, told apart only by
                // the POST method and the id array in the body.
                var response = await WcmHttpClient.PostAsJsonAsync(
                    $"api/variation",
                    publishingAppIds);
                return
                    await response.Content.ReadAsJsonAsync<ApiResponse<Dictionary<Guid, IList<WebContentManagement.Models.Variations.Variation>>>>();
            }

            public async ValueTask<ApiResponse<WebContentManagement.Models.Variations.Variation>> Update(WebContentManagement.Models.Variations.Variation updatedVariation)
            {
                var response = await WcmHttpClient.PostAsJsonAsync(
                    $"api/variation/update",
                    updatedVariation);
                return await response.Content.ReadAsJsonAsync<ApiResponse<WebContentManagement.Models.Variations.Variation>>();
            }

            public async ValueTask<ApiResponse> UpdatePageTopicIdWhenVariationsRoutePropertyChanged()
            {
                // The PUT carries no body or parameters, and its reply is read as the untyped
                // ApiResponse.
                var response = await WcmHttpClient.PutAsync(
                    $"api/variation/update/property");
                
                return await response.Content.ReadAsJsonAsync<ApiResponse>();
            }
        }
        
    }
}
