/*
 * Builds a tutorial question locally, without calling the API. The question is owned by a fixed
 * responder user and greets the current user by name. Its creation time is copied from the current
 * user, so UserApiService.CurrentUser must be set before GetTutorialQuestion is called.
 */
using System;
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;

namespace Nortevan.PhoneApp.Services
{
    public class TutorialService : ITutorialService
    {
        /// <summary>
        /// Computed on each read, so the greeting reflects the current user's name at that moment.
        /// </summary>
        private string TutorialQuestionContent => $"Hi {_userApiService.CurrentUser.Name}, welcome to Nortevan!";

        /// <summary>
        /// The same Id across calls and instances, letting callers recognise the tutorial question.
        /// </summary>
        public Guid TutorialQuestionId { get; } = new Guid("a7a920a3-6fb9-42c1-a495-60668ed1549e");

        private readonly IUserApiService _userApiService;

        public TutorialService()
        {
            _userApiService = DependencyServiceTools.GetRequired<IUserApiService>();
        }

        public QuestionGetV1ResponseModel GetTutorialQuestion()
        {
            return new QuestionGetV1ResponseModel
            {
                Id = TutorialQuestionId,
                OwnerUser = GetTutorialUser(),
                TotalMessageCount = 3,
                TotalUnreadMessageCount = 0,
                Content = TutorialQuestionContent,
                CreatedDatetime = _userApiService.CurrentUser.CreatedDatetime
            };
        }

        /// <summary>
        /// Returns a new object on each call, but its Id, responder flag and name are always the
        /// same.
        /// </summary>
        private UserGetV1ResponseModel GetTutorialUser()
        {
            return new UserGetV1ResponseModel
            {
                Id = new Guid("91aa811c-3759-4493-a675-c1db597e7611"),
                IsResponder = true,
                Name = "Sam"
            };
        }
    }
}
