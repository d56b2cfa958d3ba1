/*
 * Backs a page listing requests that belong to other users, fetched through the question API
 * service and filtered against the current user's id. LoadRequestsCommand sets IsRefreshing around
 * the fetch, refills Requests and shows an alert when the fetch reports failure.
 * OpenRequestCommand forwards its parameter to navigation as the request to view. All services are
 * resolved from the dependency container in the constructor, so they must be registered before
 * this view model is created.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Models;
using Nortevan.PhoneApp.Services;
using Nortevan.PhoneApp.Services.NavigationService;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    /// <summary>
    /// Lists requests owned by other users so a responder can open one and suggest movies.
    /// </summary>
    public class IncomingRequestsViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IQuestionApiService _questionService;
        private readonly IUserApiService _userService;
        private readonly ILogger _logger;

        private Request _selectedRequest;
        private bool _isRefreshing;

        public Request SelectedRequest
        {
            get => _selectedRequest;
            set => SetProperty(ref _selectedRequest, value);
        }

        /// <summary>
        /// Set true at the start of a load and false in its finally block, so a bound refresh
        /// indicator stops even when the fetch fails or throws.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public ICommand CreateRequestCommand { get; private set; }

        public ICommand OpenRequestCommand { get; private set; }

        public ICommand LoadRequestsCommand { get; private set; }

        /// <summary>
        /// The property has no setter, so each load clears and refills this same instance, raising
        /// a change notification for every Clear and Add.
        /// </summary>
        public ObservableCollection<QuestionGetV1ResponseModel> Requests { get; } = new ObservableCollection<QuestionGetV1ResponseModel>();

        public IncomingRequestsViewModel()
        {
            Title = "Requests";
            ShowTitleInNavigationBar = true;

            _navigationService = DependencyServiceTools.GetRequired<INavigationService>();
            _questionService = DependencyServiceTools.GetRequired<IQuestionApiService>();
            _userService = DependencyServiceTools.GetRequired<IUserApiService>();
            _logger = DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger(nameof(DashboardViewModel));

            // The parameter is forwarded unchanged, so whatever is bound as the command parameter
            // must be what the ViewRequest transition expects; unlike the dashboard, no tutorial
            // id is checked here.
            OpenRequestCommand = new Command<object>(async (requestId) =>
            {
                await _navigationService.TransitionAsync(NavigationAction.ViewRequest, requestId);
            });

            LoadRequestsCommand = new Command(async () =>
            {
                IsRefreshing = true;

                try
                {
                    // The flag is checked before requests is enumerated, because on failure
                    // requests holds only the service's default value.
                    var (isSuccess, requests) = await _questionService.TryGetAllAsync();

                    // Cleared after the call, so a load that overlaps another does not add its
                    // requests twice; a failed load still leaves the list empty.
                    Requests.Clear();

                    if (!isSuccess)
                    {
                        // The alert is awaited, so IsRefreshing stays true until the user
                        // dismisses it; the finally block runs only after this return.
                        await Application.Current.MainPage.DisplayAlert("Failed to load requests.", "Failed to load requests. Please try again :).", "ok");
                        return;
                    }

                    // The inverse of the dashboard filter: every request whose owner is not the
                    // current user is shown.
                    foreach (var request in requests.Where(r => r.OwnerUser.Id != _userService.CurrentUser.Id))
                    {
                        // CurrentUser is read again for every request the filter tests; with a
                        // current id of 5 and owners 5, 7 and 9, only the requests owned by 7 and
                        // 9 are added.
                        Requests.Add(request);
                    }
                }
                finally
                {
                    IsRefreshing = false;
                }
            });
        }
    }
}
