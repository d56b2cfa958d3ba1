/*
 * Wraps the backend's question endpoints: listing questions, reading one question's messages,
 * posting a new question and posting an answer to one. Each method first sends an App Center
 * tracking event, then hands a call on the mobile service client to the inherited
 * TryInvokeApiCall, which yields a success flag together with the typed result. Both dependencies
 * are resolved when the service is constructed, while the client itself is read from the locator
 * each time a call runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Locators;

namespace Nortevan.PhoneApp.Services
{
    public class QuestionApiService : ApiService, IQuestionApiService
    {
        private readonly IMobileServiceClientLocator _mobileServicesClientLocator;

        /// <summary>
        /// The logger gets the category name "QuestionApiService" before the constructor body runs,
        /// and both lookups go through DependencyServiceTools.GetRequired.
        /// </summary>
        public QuestionApiService()
            : base(DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger("QuestionApiService"))
        {
            _mobileServicesClientLocator = DependencyServiceTools.GetRequired<IMobileServiceClientLocator>();
        }

        /// <summary>
        /// The tracking event is sent before the call, so it counts attempts whether or not they
        /// succeed.
        /// </summary>
        public async Task<(bool Success, ICollection<QuestionGetV1ResponseModel> Value)> TryGetAllAsync()
        {
            AppCenterService.TrackEvent("Http.Get.Question");

            return await TryInvokeApiCall(async () => await _mobileServicesClientLocator.Client
                .InvokeApiAsync<ICollection<QuestionGetV1ResponseModel>>("/v1/question/r1",
                    HttpMethod.Get, null));
        }

        /// <summary>
        /// The id goes both into the event attribute "Id" and into the route; Guid.ToString gives
        /// the hyphenated 36-character form, so the path reads like
        /// /v1/question/xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx/messages/r1.
        /// </summary>
        public async Task<(bool Success, QuestionGetMessagesV1ResponseModel Value)> TryGetMessagesAsync(Guid id)
        {
            AppCenterService.TrackEvent("Http.Get.Question.Messages", new Dictionary<string, string>
            {
                ["Id"] = id.ToString()
            });

            return await TryInvokeApiCall(async () => await _mobileServicesClientLocator.Client
                .InvokeApiAsync<QuestionGetMessagesV1ResponseModel>($"/v1/question/{id}/messages/r1",
                    HttpMethod.Get, null));
        }

        public async Task<bool> TrySubmitQuestionAsync(string content)
        {
            AppCenterService.TrackEvent("Http.Post.Question");

            // The content is wrapped in a request model and sent as the body; the
            // two-type-parameter InvokeApiAsync overload below takes the body and no HttpMethod
            // argument, unlike the GET calls.
            var question = new QuestionPostV1RequestModel
            {
                Content = content
            };

            // Only the success flag from TryInvokeApiCall is used. The response body is discarded.
            var (success, _) = await TryInvokeApiCall(async () =>
                await _mobileServicesClientLocator.Client.InvokeApiAsync<QuestionPostV1RequestModel, HttpResponseMessage>(
                    "/v1/question/r1", question));

            return success;
        }

        public async Task<bool> TryPostMessageAsync(Guid questionId, string content)
        {
            // The attribute key "Id" matches the one TryGetMessagesAsync uses, so both events can
            // be grouped by question while their names differ.
            AppCenterService.TrackEvent("Http.Post.Question.Answer", new Dictionary<string, string>
            {
                ["Id"] = questionId.ToString()
            });

            var message = new QuestionPostAnswerV1RequestModel
            {
                Content = content
            };

            // The response is read as a MessageGetV1ResponseModel, and its only use here is the
            // null check below.
            var (success, messageResponse) = await TryInvokeApiCall(async () =>
                await _mobileServicesClientLocator.Client.InvokeApiAsync<QuestionPostAnswerV1RequestModel, MessageGetV1ResponseModel>(
                    $"/v1/question/{questionId}/answer/r1", message));

            // An empty response body counts as a failure even when the call itself succeeded.
            return success && messageResponse != null;
        }
    }
}
