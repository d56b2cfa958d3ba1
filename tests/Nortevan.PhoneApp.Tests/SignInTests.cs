/*
 * Covers sign-in and session restore. One test completes a Google sign-in, one fails a Facebook
 * sign-in without an account, one relaunches with the session restored, and one refuses to restore
 * once a stored value is gone. The last two call the user API directly to check the identity after
 * sign-in and that none is requested before it.
 */
using System.Linq;
using Nortevan.PhoneApp.Services;
using Xamarin.Forms;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void ContinueWithGoogleReachesTheDashboard()
        {
            var screen = SignedInPhone("Alice").Screen;

            Assert.Contains("Hi Alice, welcome to Nortevan!", screen);
            Assert.DoesNotContain("Continue with Google", screen);
        }

        [Fact]
        public void APhoneWithoutAnAccountFailsToSignIn()
        {
            // Passing null gives a phone with no account to sign in with, so the sign-in button
            // stays on screen beside the failure text.
            var phone = StartPhone(null);
            phone.WaitFor("Continue with Facebook");

            phone.Tap("Continue with Facebook");

            Assert.Contains("[ Continue with Facebook ]", phone.WaitFor("Failed to sign in."));
        }

        [Fact]
        public void ARelaunchedAppRestoresTheSessionWithoutATap()
        {
            SignedInPhone("Alice");

            var relaunched = StartPhone("Alice");

            relaunched.WaitFor("Hi Alice, welcome to Nortevan!");
        }

        [Fact]
        public void ASessionWithAMissingValueIsNotRestored()
        {
            SignedInPhone("Alice");
            var storage = DependencyService.Get<IStorageService>();
            Assert.True(storage.TryDeleteSecureValue("AuthenticatedUser.MobileServiceAuthenticationToken"));
            var signingIn = false;

            // The callback sets signingIn only if restore begins signing in; with the token
            // deleted, neither the restore nor that callback may happen.
            var restored = DependencyService.Get<Services.IAuthenticationService>().TryRestoreAuthentication(() => signingIn = true).Result;

            Assert.False(restored);
            Assert.False(signingIn);
        }

        [Fact]
        public void IdentityIsTheSignedInAccountFromAuthMe()
        {
            SignedInPhone("Alice");

            var (success, identity) = DependencyService.Get<IUserApiService>().TryGetIdentityAsync().Result;

            Assert.True(success);
            Assert.Equal("google", identity.ProviderName);
            Assert.StartsWith("sid:", identity.UserId);
            Assert.Equal("Alice", identity.UserClaims.Single(c => c.Type == "name").Value);
        }

        [Fact]
        public void IdentityIsNotAskedForBeforeSignIn()
        {
            StartPhone("Alice").WaitFor("Continue with Google");

            var (success, identity) = DependencyService.Get<IUserApiService>().TryGetIdentityAsync().Result;

            Assert.False(success);
            Assert.Null(identity);
            // Besides the empty result, no Auth.Me request may have been made.
            Assert.DoesNotContain("Http.Post.Auth.Me", Errors);
        }
    }
}
