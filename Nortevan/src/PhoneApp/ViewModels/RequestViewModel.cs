/*
 * Backs the screen for one request, identified by the Guid given at construction.
 * LoadRequestCommand fetches the request with its messages, then works out whether the current
 * user may post and refreshes the title. PostMessageCommand posts text and reloads through
 * LoadRequestCommand. RefreshTitle runs once in the constructor, before any data arrives, and
 * again after each successful load.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    public class RequestViewModel : BaseViewModel
    {
        private readonly IQuestionApiService _questionService;
        private readonly IUserApiService _userService;

        private QuestionGetMessagesV1ResponseModel _request;

        private bool _canPostMessage;
        private string _newMessage;

        /// <summary>
        /// Fixed for the view model's lifetime; every load and post targets this request.
        /// </summary>
        public Guid Id { get; }

        public QuestionGetMessagesV1ResponseModel Request
        {
            get => _request;
            set => SetProperty(ref _request, value);
        }

        public bool CanPostMessage
        {
            get => _canPostMessage;
            set => SetProperty(ref _canPostMessage, value);
        }

        public string NewMessage
        {
            get => _newMessage;
            set => SetProperty(ref _newMessage, value);
        }

        public ICommand LoadRequestCommand { get; }

        public ICommand PostMessageCommand { get; }

        public RequestViewModel(Guid id)
        {
            this.Id = id;
            this._questionService = DependencyServiceTools.GetRequired<IQuestionApiService>();
            this._userService = DependencyServiceTools.GetRequired<IUserApiService>();

            RefreshTitle();

            LoadRequestCommand = new Command(async () =>
            {
                var (isSuccess, request) = await _questionService.TryGetMessagesAsync(this.Id);

                if (!isSuccess)
                {
                    await Application.Current.MainPage.DisplayAlert("Failed to load messages.", "Failed to load messages. Please try again :).", "Ok");
                    return;
                }

                Request = request;
                // Only responders who do not own the request may post. An owner viewing their own
                // request cannot post, even as a responder.
                CanPostMessage = _userService.CurrentUser.IsResponder && Request.OwnerUser.Id != _userService.CurrentUser.Id;
                RefreshTitle();
            });

            PostMessageCommand = new Command(async (content) =>
            {
                // A non-string parameter throws InvalidCastException. Null stays null and is
                // rejected by the whitespace check below.
                var message = (string)content;

                // The message is already in a local, so the input box clears before validation and
                // posting. The text is gone even if the post fails.
                NewMessage = "";

                if (string.IsNullOrWhiteSpace(message))
                {
                    return;
                }

                // On failure an alert is shown, but the reload below still runs.
                if (!await _questionService.TryPostMessageAsync(id, message))
                {
                    await Application.Current.MainPage.DisplayAlert("Failed to post message.", "Failed to post message. Please try again :).", "ok");
                }

                // Refresh to display the new message
                LoadRequestCommand.Execute(null);
            }, (content) => true);
        }

        private void RefreshTitle()
        {
            // Before the first load Request is null, so the title is hidden. It shows only for a
            // responder viewing a request owned by someone else.
            if (Request?.OwnerUser == null)
            {
                ShowTitleInNavigationBar = false;
            }
            else if (_userService.CurrentUser.IsResponder && Request?.OwnerUser?.Id != _userService.CurrentUser.Id)
            {
                ShowTitleInNavigationBar = true;
                Title = "Suggest movies";
            }
            else
            {
                ShowTitleInNavigationBar = false;
            }
        }
    }
}
