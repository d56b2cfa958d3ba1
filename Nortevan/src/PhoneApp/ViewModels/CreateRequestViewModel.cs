/*
 * Backs the ask-the-community screen. The command's parameter is the question text. Non-blank text
 * goes to the question service. A failed submission shows an alert, and a successful one triggers
 * the CreateRequestSucceeded navigation transition.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    public class CreateRequestViewModel : BaseViewModel
    {
        public CreateRequestViewModel()
        {
            Title = "Ask the community";
            ShowTitleInNavigationBar = true;

            _questionService = DependencyServiceTools.GetRequired<IQuestionApiService>();
            _logger = DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger(nameof(CreateRequestViewModel));

            // The command parameter is the text that gets submitted, not the Message property. A
            // parameter that is not a string becomes null through `as` and is then ignored.
            // CanExecute always returns true.
            AskCommunityCommand = new Command(
                async message => await AskCommunity(message as string),
                _ => true);
        }

        public ICommand AskCommunityCommand { get; }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        private async Task AskCommunity(string message)
        {
            // Null, empty or whitespace-only text is dropped silently.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            var isQuestionSubmitted = await _questionService.TrySubmitQuestionAsync(message);

            // On failure the alert is awaited and navigation is skipped, so the user stays on the
            // screen and can submit again.
            if (!isQuestionSubmitted)
            {
                await Application.Current.MainPage.DisplayAlert("Unable to ask community", "Failed to ask community. Please try again :).", "Ok");
                return;
            }
            
            // Navigation happens only after the service confirms the question was submitted.
            await NavigationService.TransitionAsync(NavigationAction.CreateRequestSucceeded);
        }

        private readonly IQuestionApiService _questionService;
        private readonly ILogger _logger;

        private string _message;
    }
}
