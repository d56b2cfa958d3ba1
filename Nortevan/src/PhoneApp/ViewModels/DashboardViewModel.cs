/*
 * Backs the dashboard: it loads the current user's requests into an observable list, appends the
 * tutorial entry and routes commands to navigation targets. LoadRequestsCommand brackets the API
 * call with IsRefreshing. OpenRequestCommand sends the tutorial's id to the tutorial screen and
 * every other argument to the request view. The current user from IUserApiService decides both
 * which requests are listed and IsResponder.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Models;
using Nortevan.PhoneApp.Services;
using Nortevan.PhoneApp.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        private readonly IQuestionApiService _questionService;
        private readonly ITutorialService _tutorialService;
        private readonly IUserApiService _userService;
        private readonly ILogger _logger;

        private Request _selectedRequest;
        private bool _hasUnansweredRequests;
        private bool _isRefreshing;

        public Request SelectedRequest
        {
            get => _selectedRequest;
            set => SetProperty(ref _selectedRequest, value);
        }

        public bool HasUnansweredRequests
        {
            get => _hasUnansweredRequests;
            set => SetProperty(ref _hasUnansweredRequests, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        /// <summary>
        /// Read on every access; if CurrentUser is null, the member access throws
        /// NullReferenceException.
        /// </summary>
        public bool IsResponder => _userService.CurrentUser.IsResponder;

        public ICommand CreateRequestCommand { get; private set; }

        public ICommand OpenRequestCommand { get; private set; }

        public ICommand LoadRequestsCommand { get; private set; }

        public ICommand ViewIncomingRequestsCommand { get; private set; }

        public ICommand GiveFeedbackCommand { get; private set; }

        /// <summary>
        /// Get-only, so bindings keep one collection instance; each load replaces its contents
        /// instead.
        /// </summary>
        public ObservableCollection<QuestionGetV1ResponseModel> Requests { get; } = new ObservableCollection<QuestionGetV1ResponseModel>();

        public DashboardViewModel()
        {
            Title = "Dashboard";
            ShowTitleInNavigationBar = false;

            _logger = DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger(nameof(DashboardViewModel));
            _questionService = DependencyServiceTools.GetRequired<IQuestionApiService>();
            _tutorialService = DependencyServiceTools.GetRequired<ITutorialService>();
            _userService = DependencyServiceTools.GetRequired<IUserApiService>();

            CreateRequestCommand = new Command(async () => await NavigationService.TransitionAsync(NavigationAction.CreateNewRequest));

            // The parameter is typed object. Anything other than a Guid equal to the tutorial id,
            // including non-Guid values, is passed unchanged as the navigation argument.
            OpenRequestCommand = new Command<object>(async requestId =>
            {
                if (requestId is Guid guid && guid == _tutorialService.TutorialQuestionId)
                {
                    await NavigationService.TransitionAsync(NavigationAction.ViewTutorial);
                }
                else
                {
                    await NavigationService.TransitionAsync(NavigationAction.ViewRequest, requestId);
                }
            });

            LoadRequestsCommand = new Command(async () =>
            {
                // Set before the call and cleared in finally, so the refresh indicator stops on
                // the failure path, on the early return and on exceptions.
                IsRefreshing = true;

                try
                {
                    var (isSuccess, requests) = await _questionService.TryGetAllAsync();

                    // Cleared after the call, so overlapping loads do not list anything twice; a
                    // failed load still leaves the list empty, without even the tutorial entry.
                    Requests.Clear();

                    if (!isSuccess)
                    {
                        await Application.Current.MainPage.DisplayAlert("Failed to load requests.", "Failed to load requests. Please try again :).", "Ok");
                        return;
                    }

                    // Keeps only requests whose owner id equals the current user's id, in the
                    // order the API returned them.
                    foreach (var request in requests.Where(r => r.OwnerUser.Id == _userService.CurrentUser.Id).ToList())
                    {
                        Requests.Add(request);
                    }

                    // On a successful load the tutorial entry always sits after the owned
                    // requests.
                    Requests.Add(_tutorialService.GetTutorialQuestion());

                    // Computed over the full result from TryGetAllAsync, including requests
                    // dropped by the owner filter. Example: no owned requests and one other user's
                    // request with TotalMessageCount 0 sets this to true.
                    HasUnansweredRequests = requests.Any(r => r.TotalMessageCount == 0);
                }
                finally
                {
                    IsRefreshing = false;
                }
            });

            ViewIncomingRequestsCommand = new Command(async () => await NavigationService.TransitionAsync(NavigationAction.ViewIncomingRequests));

            GiveFeedbackCommand = new Command(async () => await NavigationService.TransitionAsync(NavigationAction.GiveFeedback));
        }
    }
}
