/*
 * Drives navigation through the phone's screens and through the app's process-wide
 * DependencyService. The in-app back icon and the phone's Back key both return to the Dashboard,
 * and the feedback screen opens again after each. A TransitionAsync with an action that has no
 * step from the current screen changes nothing. ResetAsync opens a request screen directly, with
 * nothing of the Dashboard on it. Clearing the stored provider and signing out sends the next tap
 * to sign-in.
 */
using System.Linq;
using Nortevan.PhoneApp.Authentication;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services;
using Nortevan.PhoneApp.Services.NavigationService;
using Xamarin.Forms;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    // Back picking the screen below is run by the request and tutorial tests.
    public class NavigationTests : PhoneTest
    {
        [Fact]
        public void InAppAndPhoneBackKeepScreensAndStateInStep()
        {
            var phone = SignedInPhone("Alice");
            phone.Tap("Give Feedback");
            phone.WaitFor("[ Give feedback ]");

            // The in-app back icon is tapped first, then the phone's Back key, and reopening the
            // feedback screen after each shows both left the navigation state usable.
            phone.Tap("<f053>");
            phone.WaitFor("welcome to Nortevan!");
            phone.Tap("Give Feedback");
            phone.WaitFor("[ Give feedback ]");
            phone.Back();
            phone.WaitFor("welcome to Nortevan!");

            phone.Tap("Give Feedback");
            phone.WaitFor("[ Give feedback ]");
        }

        [Fact]
        public void AStepNotInTheTableIsIgnored()
        {
            var phone = SignedInPhone("Alice");
            var navigationService = DependencyService.Get<INavigationService>();

            // GiveFeedbackSucceeded is sent from the Dashboard and ViewTutorial from the feedback
            // screen; neither moves anything.
            navigationService.TransitionAsync(NavigationAction.GiveFeedbackSucceeded).Wait();
            phone.Tap("Give Feedback");
            phone.WaitFor("[ Give feedback ]");
            navigationService.TransitionAsync(NavigationAction.ViewTutorial).Wait();

            Assert.Contains("[ Give feedback ]", phone.Screen);
            // CanGoBack still being true shows the Dashboard stayed below the feedback screen.
            Assert.True(navigationService.CanGoBack);
        }

        [Fact]
        public void ResetStartsAtTheGivenStateWithItsParameter()
        {
            var phone = SignedInPhone("Alice");
            Ask("Something like Up?");
            // Each test starts its own API, so Single finds exactly the one request that Ask just
            // posted and throws otherwise.
            var request = DependencyService.Get<IQuestionApiService>().TryGetAllAsync().Result.Value.Single();

            DependencyService.Get<INavigationService>().ResetAsync(NavigationState.Request, request.Id).Wait();

            Assert.DoesNotContain("welcome to Nortevan!", phone.WaitFor("Something like Up?"));
        }

        [Fact]
        public void NotSignedInLeadsToSignIn()
        {
            var phone = SignedInPhone("Alice");
            // The stored provider and the current user are both cleared, so the app has neither to
            // fall back on when the next tap needs a signed-in user.
            DependencyService.Get<IStorageService>().TryDeleteSecureValue("AuthenticatedProvider");
            DependencyService.Get<IPlatformProviderAuthenticator>().DeauthenticateAsync().Wait();

            phone.Tap("Give Feedback");

            phone.WaitFor("Continue with Google");
        }
    }
}
