namespace Nortevan.PhoneApp.Tests
{
    public class TutorialTests : PhoneTest
    {
        [Xunit.Fact]
        public void TheTutorialGreetsByNameAsksTheCommunityAndGoesBack()
        {
            var phone = SignedInPhone("Alice");

            phone.Tap("Hi Alice, welcome to Nortevan!");
            phone.WaitFor("Hi Alice!");
            phone.Tap("Ask the community");
            phone.WaitFor("{}");

            // Back from asking leads to the tutorial it came from, not the Dashboard.
            phone.Tap("<f053>");
            phone.WaitFor("Hi Alice!");
            phone.Tap("<f053>");
            phone.WaitFor("Hi Alice, welcome to Nortevan!");
        }
    }
}
