/*
 * Opens the feedback screen from a signed-in Dashboard. It reads the smiley rank straight from the
 * view model behind the current page of the main NavigationPage. Tapping the same smiley twice
 * clears the rank, and the asserts show the <f599> and <f11a> smileys set 5 and 3. A send with
 * something entered writes Http.Post.Feedback to the captured standard error and is thanked. A
 * send with nothing entered is still thanked but writes no such entry. A send after RestartApi
 * alerts and keeps the comment.
 */
using Nortevan.PhoneApp.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class FeedbackTests : PhoneTest
    {
        private Phone.Phone OnFeedback()
        {
            var phone = SignedInPhone("Alice");
            phone.Tap("Give Feedback");
            phone.WaitFor("[ Give feedback ]");
            return phone;
        }

        /// <summary>
        /// Both casts throw unless the main page is a NavigationPage showing a page bound to a
        /// FeedbackViewModel, so read this only while the feedback screen is up.
        /// </summary>
        private static int? SmileyRank => ((FeedbackViewModel)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext).SmileyRank;

        [Fact]
        public void SmileyAndCommentAreSentThenThanked()
        {
            var phone = OnFeedback();
            phone.Tap("<f599>");
            Assert.Equal(5, SmileyRank);
            phone.Tap("<f599>");
            Assert.Null(SmileyRank);
            phone.Tap("<f11a>");
            phone.Type("Found a great movie");

            phone.Tap("Give feedback");
            phone.WaitFor("!! Thank you: Thank you so much for your feedback.");

            // The rank is still 3 while the thank-you alert is shown, before Ok returns to the
            // Dashboard.
            Assert.Equal(3, SmileyRank);
            Assert.Contains("Http.Post.Feedback", Errors);
            phone.Tap("Ok");
            phone.WaitFor("welcome to Nortevan!");
        }

        [Fact]
        public void NothingEnteredSendsNothing()
        {
            var phone = OnFeedback();

            phone.Tap("Give feedback");
            // This is a prefix of the same thank-you alert the first test waits for.
            phone.WaitFor("!! Thank you");

            Assert.DoesNotContain("Http.Post.Feedback", Errors);
        }

        [Fact]
        public void AFailedSendAlertsAndStays()
        {
            var phone = OnFeedback();
            phone.Type("Found a great movie");
            RestartApi();

            phone.Tap("Give feedback");
            phone.WaitFor("!! Unable to give feedback");
            phone.Tap("Ok");

            Assert.Contains("[ Give feedback ]", phone.WaitFor("{Found a great movie}"));
        }
    }
}
