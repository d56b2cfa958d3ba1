/*
 * Each row sets the message count and two reply flags on a response model and checks the two texts
 * derived from them. A count of 1 gives "reply" and any other count, 0 included, gives "replies".
 * IncomingRequestsText reads "Give suggestion" when the current user has not replied and "Replied"
 * when only the current user has. When both flags are set, it falls back to the replies text.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class ModelTests
    {
        [Theory]
        [InlineData(1, false, false, "1 reply", "Give suggestion")]
        [InlineData(0, false, false, "0 replies", "Give suggestion")]
        [InlineData(2, true, false, "2 replies", "Replied")]
        [InlineData(2, true, true, "2 replies", "2 replies")]
        public void ReplyTexts(int messages, bool currentUserReplied, bool fakeUserReplied, string numberOfReplies, string incomingRequests)
        {
            var question = new QuestionGetV1ResponseModel
            {
                TotalMessageCount = messages,
                HasCurrentUserReplied = currentUserReplied,
                HasFakeUserReplied = fakeUserReplied
            };

            Assert.Equal(numberOfReplies, question.NumberOfRepliesText);
            Assert.Equal(incomingRequests, question.IncomingRequestsText);
        }
    }
}
