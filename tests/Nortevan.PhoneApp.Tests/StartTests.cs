/*
 * Checks the first screen before sign-in: the sign-in buttons and explainer carousel, a swipe to
 * its next page, and App Center started with the keys the API supplies.
 */
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void StartShowsSignInWithTheCarouselAndStartsAppCenterWithTheApiKeys()
        {
            var phone = StartPhone("Alice");

            var screen = phone.WaitFor("Continue with Google");

            Assert.Contains("[ Continue with Facebook ]", screen);
            Assert.Contains("(explainer_carousel_1.png)", screen);
            Assert.Contains("Choose a movie according to your mood", screen);

            phone.Swipe();

            Assert.Contains("Help other movie lovers", phone.Screen);
            // App Center start is polled for with Eventually rather than asserted once.
            Eventually(() => Errors.Contains($"AppCenter started: android={AndroidKey};ios={IOSKey}"), "App Center was not started with the API's keys.");
        }
    }
}
