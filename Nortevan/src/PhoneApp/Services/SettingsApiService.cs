/*
 * Fetches app settings from the backend with a GET to /v1/settings/r1 through the mobile service
 * client supplied by the locator. It records an analytics event before the request, then passes
 * the call through the base class's TryInvokeApiCall wrapper, whose result is returned as the
 * success flag and value pair.
 */
using System.Threading.Tasks;
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Locators;
using System.Net.Http;

namespace Nortevan.PhoneApp.Services
{
    public class SettingsApiService : ApiService, ISettingsApiService
    {
        private readonly IMobileServiceClientLocator _mobileServicesClientLocator;

        /// <summary>
        /// The logger factory and the client locator are resolved when the service is constructed,
        /// so both must already be registered with the dependency service.
        /// </summary>
        public SettingsApiService() 
            : base(DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger("SettingsApiService"))
        {
            _mobileServicesClientLocator = DependencyServiceTools.GetRequired<IMobileServiceClientLocator>();
        }

        public async Task<(bool Success, SettingsGetV1ResponseModel Value)> TryGetAsync()
        {
            AppCenterService.TrackEvent("Http.Get.Settings");

            return await TryInvokeApiCall(async () =>
                await _mobileServicesClientLocator.Client
                    .InvokeApiAsync<SettingsGetV1ResponseModel>("/v1/settings/r1", HttpMethod.Get, null));
        }
    }
}
