/*
 * Checks the Dashboard for an asker and for a responder. Ask posts through the app's own service,
 * so Alice's request shows only after Refresh. Sam is among the responders given to the API, so he
 * sees a Requests entry with the unanswered icon instead of Alice's text. A refresh after
 * RestartApi shows the load alert instead of the welcome entry.
 */
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class DashboardTests : PhoneTest
    {
        [Fact]
        public void OwnRequestsComeBeforeTheTutorialEntryAndRefreshShowsNewOnes()
        {
            var phone = SignedInPhone("Alice");
            Ask("Something like Up?");

            phone.Refresh();

            var screen = phone.WaitFor("- Something like Up? | 0 replies");
            // A smaller index means the request is printed above the welcome entry; a missing
            // welcome text gives -1 and fails this assertion.
            Assert.True(screen.IndexOf("Something like Up?") < screen.IndexOf("Hi Alice, welcome to Nortevan!"));
            Assert.DoesNotContain("Requests", screen);
        }

        [Fact]
        public void AResponderSeesRequestsWithTheUnansweredIcon()
        {
            // This phone only signs Alice in so that Ask posts as her; starting Sam's phone
            // disposes it.
            SignedInPhone("Alice");
            Ask("Something like Up?");

            var screen = SignedInPhone("Sam").WaitFor("(requests_icon.png)");

            Assert.Contains("Requests", screen);
            Assert.DoesNotContain("Something like Up?", screen);
        }

        [Fact]
        public void AFailedLoadAlerts()
        {
            var phone = SignedInPhone("Alice");
            RestartApi();

            phone.Refresh();

            // The alert screen must not still show the tutorial entry.
            Assert.DoesNotContain("welcome to Nortevan!", phone.WaitFor("!! Failed to load requests."));
        }
    }
}
