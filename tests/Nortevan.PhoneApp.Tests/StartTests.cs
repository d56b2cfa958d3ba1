using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void StartShowsSignInAndStartsAppCenterWithTheApiKeys()
        {
            var phone = StartPhone("Alice");

            var screen = phone.WaitFor("Continue with Google");

            Assert.Contains("[ Continue with Facebook ]", screen);
            Eventually(() => Errors.Contains($"AppCenter started: android={AndroidKey};ios={IOSKey}"), "App Center was not started with the API's keys.");
        }
    }
}
