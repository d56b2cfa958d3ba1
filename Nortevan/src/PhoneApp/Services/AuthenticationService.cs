/*
 * Keeps the Mobile Services login across app launches. PersistAuthentication writes the
 * authenticated user's id, token and provider name to secure storage under fixed keys.
 * TryRestoreAuthentication reads the same three keys back and hands a rebuilt user to the platform
 * authenticator. IsAuthenticated needs both a loaded API user and an authenticated Mobile Services
 * user.
 */
using Microsoft.WindowsAzure.MobileServices;
using Nortevan.PhoneApp.Authentication;
using Nortevan.PhoneApp.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IUserApiService _userApiService;
        private readonly IPlatformProviderAuthenticator _platformProviderAuthenticator;
        private readonly IStorageService _storageService;

        /// <summary>
        /// Both properties read through to the authenticator on each access, so they reflect its
        /// latest state rather than a snapshot.
        /// </summary>
        private MobileServiceUser AuthenticatedUser => _platformProviderAuthenticator.AuthenticatedUser;
        private MobileServiceAuthenticationProvider? AuthenticatedProvider => _platformProviderAuthenticator.AuthenticatedProvider;

        public AuthenticationService()
        {
            _userApiService = DependencyServiceTools.GetRequired<IUserApiService>();
            _platformProviderAuthenticator = DependencyServiceTools.GetRequired<IPlatformProviderAuthenticator>();
            _storageService = DependencyServiceTools.GetRequired<IStorageService>();
        }

        public bool IsAuthenticated()
        {
            return _userApiService.CurrentUser != null && AuthenticatedUser != null;
        }

        public async Task PersistAuthentication()
        {
            await _storageService.TryStoreSecureValue("AuthenticatedUser.UserId", AuthenticatedUser.UserId);
            await _storageService.TryStoreSecureValue("AuthenticatedUser.MobileServiceAuthenticationToken", AuthenticatedUser.MobileServiceAuthenticationToken);
            // The provider is stored as its enum name, which the restore path parses back
            // case-insensitively.
            await _storageService.TryStoreSecureValue("AuthenticatedProvider", AuthenticatedProvider.ToString());
        }

        public async Task<bool> TryRestoreAuthentication(Action signingInCallback = null)
        {
            var (isUserIdSuccess, userId) = await _storageService.TryRetrieveSecureValue("AuthenticatedUser.UserId");
            var (isTokenSuccess, token) = await _storageService.TryRetrieveSecureValue("AuthenticatedUser.MobileServiceAuthenticationToken");
            var (isProviderSuccess, provider) = await _storageService.TryRetrieveSecureValue("AuthenticatedProvider");

            // All three values must be retrieved. If any one fails, nothing is restored, the
            // callback is not invoked and false is returned.
            if (isUserIdSuccess && isTokenSuccess && isProviderSuccess)
            {
                // The callback runs before RestoreAsync is awaited, so the caller can show a
                // signing-in state during the restore.
                signingInCallback?.Invoke();

                // Enum.Parse throws when the stored name matches no provider, and that exception
                // propagates to the caller.
                var parsedProvider = (MobileServiceAuthenticationProvider)Enum.Parse(typeof(MobileServiceAuthenticationProvider), provider, true);
                var authenticatedUser = new MobileServiceUser(userId) { MobileServiceAuthenticationToken = token };

                await _platformProviderAuthenticator.RestoreAsync(authenticatedUser, parsedProvider);

                return true;
            }

            return false;
        }
    }
}
