/*
 * Drives a signed-in phone from the Dashboard to the ask screen by tapping the icon shown as
 * <f067>, then checks three outcomes of sending. A sent request appears on the Dashboard with 0
 * replies. Whitespace-only text keeps the ask screen up, and the captured standard error names no
 * Http.Post.Question. A send after RestartApi raises an alert, and the typed text is still there
 * once that alert is dismissed.
 */
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class CreateRequestTests : PhoneTest
    {
        private Phone.Phone OnAskTheCommunity()
        {
            var phone = SignedInPhone("Alice");
            phone.Tap("<f067>");
            phone.WaitFor("[ Ask the community ]");
            return phone;
        }

        [Fact]
        public void ASentRequestIsListedOnTheDashboard()
        {
            var phone = OnAskTheCommunity();
            phone.Type("A heist movie with a twist");

            phone.Tap("Ask the community");

            phone.WaitFor("- A heist movie with a twist | 0 replies");
        }

        [Fact]
        public void BlankTextIsNotSent()
        {
            var phone = OnAskTheCommunity();
            phone.Type("   ");

            phone.Tap("Ask the community");

            // Errors is the standard error captured by PhoneTest, so this checks that no entry
            // naming the question post was written.
            Assert.DoesNotContain("Http.Post.Question", Errors);
            Assert.Contains("[ Ask the community ]", phone.Screen);
        }

        [Fact]
        public void AFailedSendAlertsAndKeepsTheText()
        {
            var phone = OnAskTheCommunity();
            phone.Type("Anything with dragons");
            // The fresh API knows no one, so Alice's already signed-in post fails.
            RestartApi();

            phone.Tap("Ask the community");
            phone.WaitFor("!! Unable to ask community");
            phone.Tap("Ok");

            // WaitFor hands back the screen that shows the awaited text, so the ask button and the
            // kept text are checked together on one screen.
            Assert.Contains("[ Ask the community ]", phone.WaitFor("{Anything with dragons}"));
        }
    }
}
