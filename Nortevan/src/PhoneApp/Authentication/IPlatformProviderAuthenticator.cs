/*
 * Contract for platform-specific sign-in with a mobile service provider, exposing the
 * authenticated provider and user and letting a saved user and provider be restored.
 */
using Microsoft.WindowsAzure.MobileServices;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Authentication
{
	public interface IPlatformProviderAuthenticator
	{
		/// <summary>
		/// Nullable, so having no provider is a state distinct from every provider value.
		/// </summary>
		MobileServiceAuthenticationProvider? AuthenticatedProvider { get; }
        MobileServiceUser AuthenticatedUser { get; }

        Task<bool> AuthenticateAsync(MobileServiceAuthenticationProvider provider, System.Action postLoginCallback = null);
		Task DeauthenticateAsync();
		Task RestoreAsync(MobileServiceUser authenticatedUser, MobileServiceAuthenticationProvider authenticatedProvider);
	}
}
