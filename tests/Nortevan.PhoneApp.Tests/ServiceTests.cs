/*
 * Checks two services through the dependency container after a signed-in start. The first test
 * covers what the question API logs when a call fails. The second covers how App Center events
 * combine base properties with per-call ones.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Nortevan.PhoneApp.Services;
using Xamarin.Forms;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class ServiceTests : PhoneTest
    {
        [Fact]
        public void AFailedApiCallReturnsFalseAndLogsNoToken()
        {
            SignedInPhone("Alice");
            // The token is read before the API restart so the log can be searched for it
            // afterwards; after the restart the call comes back Unauthorized.
            var token = DependencyService.Get<Locators.IMobileServiceClientLocator>().Client.CurrentUser.MobileServiceAuthenticationToken;
            RestartApi();

            using (var capture = new LogCapture())
            {
                Assert.False(DependencyService.Get<IQuestionApiService>().TrySubmitQuestionAsync("Anything with dragons").Result);

                Assert.Contains("Api call POST", capture.Log);
                Assert.Contains("Unauthorized", capture.Log);
                Assert.Contains("Anything with dragons", capture.Log);
                // The sign-in message must appear exactly once in the captured log.
                Assert.Single(Regex.Matches(capture.Log, "You are not signed in."));
                Assert.DoesNotContain("X-ZUMO-AUTH", capture.Log);
                Assert.DoesNotContain(token, capture.Log);
            }

            // The failure is also reported to App Center under the exception type.
            Assert.Contains("AppCenter error: MobileServiceInvalidOperationException", Errors);
        }

        [Fact]
        public void AppCenterEventsCarryTheBasePropertiesUnlessTheCallSetsThem()
        {
            SignedInPhone("Alice");
            var appCenterService = DependencyService.Get<IAppCenterService>();
            var screen = "Dashboard";
            // The base property is a delegate, so its value is read at each TrackEvent: First sees
            // Feedback, not Dashboard.
            appCenterService.UpdateBaseProperty("Screen", () => screen);
            appCenterService.SetUserId("alice-1");

            screen = "Feedback";
            appCenterService.TrackEvent("First");
            // A key passed with the call wins over the base property of the same name.
            appCenterService.TrackEvent("Second", new Dictionary<string, string> { ["Screen"] = "Own" });
            appCenterService.RemoveBaseProperty("Screen");
            appCenterService.RemoveUserId();
            appCenterService.TrackEvent("Third");

            Assert.Contains("AppCenter event: First Screen=Feedback, UserId=alice-1", Errors);
            Assert.Contains("AppCenter event: Second Screen=Own, UserId=alice-1", Errors);
            // After both removals Third carries no properties, so its line ends right after the
            // name and a space.
            Assert.Contains("AppCenter event: Third " + System.Environment.NewLine, Errors);
        }
    }
}
