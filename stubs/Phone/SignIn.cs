// The stand-in phone's sign-in (Facebook and Google sign-in services are not rebuilt): signs in at
// the API stand-in as the phone's account, where the Android head would run the provider's flow.
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using Nortevan.PhoneApp.Authentication;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Locators;

namespace Nortevan.Phone
{
    public class SignIn : IPlatformProviderAuthenticator
    {
        private readonly string _account;

        public SignIn(string account)
        {
            _account = account;
        }

        public MobileServiceAuthenticationProvider? AuthenticatedProvider { get; private set; }

        public MobileServiceUser AuthenticatedUser => Client.CurrentUser;

        private static MobileServiceClient Client => DependencyServiceTools.GetRequired<IMobileServiceClientLocator>().Client;

        /// <summary>
        /// False when the phone has no account to sign in with.
        /// </summary>
        public async Task<bool> AuthenticateAsync(MobileServiceAuthenticationProvider provider, Action postLoginCallback = null)
        {
            if (string.IsNullOrWhiteSpace(_account))
            {
                return false;
            }

            var login = await Client.InvokeApiAsync<JObject, JObject>($"/.auth/login/{provider.ToString().ToLowerInvariant()}", new JObject { ["name"] = _account });

            Client.CurrentUser = new MobileServiceUser((string)login["user"]["userId"])
            {
                MobileServiceAuthenticationToken = (string)login["authenticationToken"]
            };
            AuthenticatedProvider = provider;

            postLoginCallback?.Invoke();

            return true;
        }

        public Task DeauthenticateAsync()
        {
            Client.CurrentUser = null;
            AuthenticatedProvider = null;

            return Task.CompletedTask;
        }

        public Task RestoreAsync(MobileServiceUser authenticatedUser, MobileServiceAuthenticationProvider authenticatedProvider)
        {
            Client.CurrentUser = authenticatedUser;
            AuthenticatedProvider = authenticatedProvider;

            return Task.CompletedTask;
        }
    }
}
