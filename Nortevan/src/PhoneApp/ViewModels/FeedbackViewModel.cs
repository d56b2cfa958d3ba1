/*
 * Backs the feedback screen: it holds a comment and an optional smiley rank and submits them
 * through the feedback API. SmileyChangeCommand toggles the rank from a string command parameter.
 * SubmitCommand posts, thanks the user and navigates on.
 */
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services;
using System.Windows.Input;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    public class FeedbackViewModel : BaseViewModel
    {
        private readonly IFeedbackApiService _feedbackApiService;

        private string _comment;
        private int? _smileyRank;

        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        public int? SmileyRank
        {
            get => _smileyRank;
            set => SetProperty(ref _smileyRank, value);
        }

        public ICommand SmileyChangeCommand { get; private set; }

        public ICommand SubmitCommand { get; private set; }

        public FeedbackViewModel()
        {
            ShowTitleInNavigationBar = true;
            Title = "Give Feedback";

            _feedbackApiService = DependencyServiceTools.GetRequired<IFeedbackApiService>();

            // Tapping the selected rank again clears it. With rank 3, "3" gives null and "4" gives
            // 4. Non-string or non-numeric parameters are ignored.
            SmileyChangeCommand = new Command(parameter =>
            {
                if (parameter is string text)
                {
                    if (int.TryParse(text, out var smileyRank))
                    {
                        if (SmileyRank == smileyRank)
                        {
                            SmileyRank = null;
                        }
                        else
                        {
                            SmileyRank = smileyRank;
                        }
                    }
                }
            });
            SubmitCommand = new Command(async () =>
            {
                // With an empty comment and no rank, nothing is posted, yet the thank-you and
                // navigation still run. A whitespace-only comment counts as non-empty and is
                // posted.
                if (!string.IsNullOrEmpty(Comment) || SmileyRank.HasValue)
                {
                    if (!await _feedbackApiService.TryPostAsync(Comment, SmileyRank))
                    {
                        await Application.Current.MainPage.DisplayAlert("Unable to give feedback", "Failed to give feedback. Please try again :).", "Ok");
                        // Returning skips the thank-you and navigation, so the user stays on the
                        // screen with the input intact.
                        return;
                    }
                }

                await Application.Current.MainPage.DisplayAlert("Thank you", "Thank you so much for your feedback.", "Ok");

                await NavigationService.TransitionAsync(NavigationAction.GiveFeedbackSucceeded);
            });
        }
    }
}
