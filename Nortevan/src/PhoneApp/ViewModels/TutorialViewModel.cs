/*
 * Backs the tutorial screen, showing the current user's name and offering a shortcut to create a
 * new request.
 */
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services;
using System.Windows.Input;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    public class TutorialViewModel : BaseViewModel
    {
        private readonly IUserApiService _userService;

        private string _currentUserName;

        public string CurrentUserName
        {
            get => _currentUserName;
            set => SetProperty(ref _currentUserName, value);
        }


        public ICommand CreateRequestCommand { get; private set; }

        public TutorialViewModel()
        {
            ShowTitleInNavigationBar = false;

            _userService = DependencyServiceTools.GetRequired<IUserApiService>();

            // Read once at construction, so the current user must already be set, and later name
            // changes are not reflected.
            CurrentUserName = _userService.CurrentUser.Name;

            // Uses the same navigation action as the dashboard's create command, so both lead to
            // the same screen.
            CreateRequestCommand = new Command(async () => await NavigationService.TransitionAsync(NavigationAction.CreateNewRequest));
        }
    }
}
