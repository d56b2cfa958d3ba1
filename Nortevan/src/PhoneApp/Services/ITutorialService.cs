/*
 * Supplies a tutorial question in the same model as server questions, plus its id.
 */
using System;
using Nortevan.ApiWebService.WebService.ApiModels;

namespace Nortevan.PhoneApp.Services
{
    public interface ITutorialService
    {
        Guid TutorialQuestionId { get; }
        QuestionGetV1ResponseModel GetTutorialQuestion();
    }
}
