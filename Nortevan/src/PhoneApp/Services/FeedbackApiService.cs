/*
 * Posts user feedback, a comment and an optional ranking, to the feedback endpoint through the
 * shared Mobile Services client after recording an analytics event. It returns only the success
 * flag from the base class's TryInvokeApiCall.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Locators;
using System.Threading;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public class FeedbackApiService : ApiService, IFeedbackApiService
    {
        private readonly IMobileServiceClientLocator _mobileServicesClientLocator;

        public FeedbackApiService() : base(DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger(nameof(FeedbackApiService)))
        {
            _mobileServicesClientLocator = DependencyServiceTools.GetRequired<IMobileServiceClientLocator>();
        }

        public async Task<bool> TryPostAsync(string comment, int? ranking)
        {
            // Recorded before the call, so the event counts attempts whether or not they succeed.
            AppCenterService.TrackEvent("Http.Post.Feedback");

            var model = new FeedbackPostV1RequestModel
            {
                Comment = comment,
                Ranking = ranking
            };

            // The client is read from the locator inside the lambda, at call time. The response
            // body is discarded.
            var (isSuccess, _) = await TryInvokeApiCall(() => _mobileServicesClientLocator.Client.InvokeApiAsync<FeedbackPostV1RequestModel, System.Net.Http.HttpResponseMessage>("/v1/feedback/r1", model, CancellationToken.None));

            return isSuccess;
        }
    }
}
