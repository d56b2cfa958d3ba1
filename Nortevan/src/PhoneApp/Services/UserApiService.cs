/*
 * Calls the backend's identity and sign-in endpoints and keeps the user returned by the last
 * successful sign-in. TryGetIdentityAsync reads /.auth/me only once the client already holds an
 * authentication token, while SignInAsync fetches the user record and stores it in CurrentUser,
 * the one piece of state this service exposes to callers. Both send an App Center event and then
 * go through the inherited TryInvokeApiCall.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.Authentication;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Locators;
using System.Net.Http;

namespace Nortevan.PhoneApp.Services
{
    public class UserApiService : ApiService, IUserApiService
    {
        #region  Local variables

        private readonly IMobileServiceClientLocator _mobileServicesClientLocator;

        public UserGetV1ResponseModel CurrentUser { get; private set; }

        #endregion

        public UserApiService()
            : base(DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger("UserApiService"))
        {
            _mobileServicesClientLocator = DependencyServiceTools.GetRequired<IMobileServiceClientLocator>();
        }

        public async Task<(bool Success, AppServiceIdentity Value)> TryGetIdentityAsync()
        {
            // Without an authentication token the backend is not called at all.
            if (_mobileServicesClientLocator.Client.CurrentUser?.MobileServiceAuthenticationToken == null)
                return (false, null);

            AppCenterService.TrackEvent("Http.Post.Auth.Me");

            // This InvokeApiAsync overload gets only the route, with no method or parameters.
            var (success, identities) = await TryInvokeApiCall(async () =>
                await _mobileServicesClientLocator.Client.InvokeApiAsync<List<AppServiceIdentity>>("/.auth/me"));

            // Only the first identity is returned. An empty or null list gives null.
            return (success, identities?.FirstOrDefault());
        }

        public async Task<bool> SignInAsync()
        {
            AppCenterService.TrackEvent("Http.Get.User.SignIn");

            var (success, result) = await TryInvokeApiCall(async () =>
                await _mobileServicesClientLocator.Client.InvokeApiAsync<UserGetV1ResponseModel>(
                    "/v1/user/sign-in/r1", HttpMethod.Get, null));

            // On failure CurrentUser keeps its previous value, which is null if no sign-in has
            // succeeded yet.
            if (!success || result == null)
                return false;

            // CurrentUser is assigned only here, after both checks pass, so any non-null value
            // comes from a successful sign-in.
            CurrentUser = result;
            return true;
        }
    }
}
