/*
 * Question API client that lists questions, loads one question's message thread by id, posts a
 * message to a question and submits a new question, each reporting success explicitly.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public interface IQuestionApiService
    {
        Task<(bool Success, ICollection<QuestionGetV1ResponseModel> Value)> TryGetAllAsync();
        Task<(bool Success, QuestionGetMessagesV1ResponseModel Value)> TryGetMessagesAsync(Guid id);
        Task<bool> TryPostMessageAsync(Guid questionId, string content);
        Task<bool> TrySubmitQuestionAsync(string content);
    }
}
