/*
 * Drives simulated phones through the movie-request flow. Alice asks, Sam suggests a movie, and
 * the tests check what the owner, a responder and a third user see, and which alerts appear when
 * the API is restarted partway through.
 */
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class RequestTests : PhoneTest
    {
        /// <summary>
        /// Alice signs in and asks first, so the request exists before Sam opens the Requests list;
        /// the helper returns once the send button is on screen.
        /// </summary>
        private Phone.Phone OnSamsSuggestMovies()
        {
            SignedInPhone("Alice");
            Ask("Something like Up?");
            var sam = SignedInPhone("Sam");
            sam.Tap("Requests");
            sam.WaitFor("- Something like Up? | - Alice | Give suggestion");
            sam.Tap("Something like Up?");
            sam.WaitFor("[ Send suggestion ]");
            return sam;
        }

        [Fact]
        public void AnOwnRequestShowsItsTextOwnerTimeAndSuggestionsButNoWayToPost()
        {
            var sam = OnSamsSuggestMovies();
            sam.Type("Inside Out");
            sam.Tap("Send suggestion");
            sam.WaitFor("- Inside Out | Sam");

            var alice = StartPhone("Alice");
            alice.WaitFor("- Something like Up? | New message");
            alice.Tap("Something like Up?");
            var screen = alice.WaitFor("- Inside Out | Sam | , | just now");

            // The expected block is written with \n and converted to the platform newline so it
            // matches the screen text on any OS.
            Assert.Contains("Something like Up?\nAlice\n, \njust now".Replace("\n", System.Environment.NewLine), screen);
            Assert.DoesNotContain("Send suggestion", screen);
            Assert.DoesNotContain("Suggest movies", screen);
            alice.Tap("<f053>");
            alice.WaitFor("- Something like Up? | 1 reply");
        }

        [Fact]
        public void AResponderSuggestsAMovieOnAnothersRequest()
        {
            var sam = OnSamsSuggestMovies();
            Assert.Contains("Suggest movies", sam.Screen);

            // Tapping send with nothing typed must not post an answer, so no
            // Http.Post.Question.Answer error may appear.
            sam.Tap("Send suggestion");
            Assert.DoesNotContain("Http.Post.Question.Answer", Errors);
            sam.Type("Inside Out");
            sam.Tap("Send suggestion");
            sam.WaitFor("- Inside Out | Sam | , | just now");
            sam.Tap("<f053>");
            sam.WaitFor("- Something like Up? | - Alice | Replied");


            // Another responder sees the reply count instead.
            var kim = SignedInPhone("Kim");
            kim.Tap("Requests");
            kim.WaitFor("- Something like Up? | - Alice | 1 reply");
        }

        [Fact]
        public void RequestScreensAlertWhenTheApiFails()
        {
            var sam = OnSamsSuggestMovies();
            sam.Type("Inside Out");
            // The API is restarted after typing, so sending fails, and closing each alert leads to
            // the next load failure in turn.
            RestartApi();

            sam.Tap("Send suggestion");
            sam.WaitFor("!! Failed to post message.");
            sam.Tap("ok");
            sam.WaitFor("!! Failed to load messages.");
            sam.Tap("Ok");
            sam.Tap("<f053>");

            sam.WaitFor("!! Failed to load requests.");
        }
    }
}
