/*
 * Runs the sign-in screen. On arrival it tries to restore a saved session. Otherwise one of three
 * provider commands runs platform authentication, persists it, and then signs in to the app's own
 * API. Navigation moves on only when that API sign-in succeeds. The services raise IsSigningIn
 * through the SetSigningInOn callback, and each entry path clears it again in a finally block.
 */
using Nortevan.PhoneApp.Authentication;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services;
using Nortevan.PhoneApp.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.WindowsAzure.MobileServices;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    public class AuthenticationViewModel : BaseViewModel
    {
        public AuthenticationViewModel()
        {
            _authenticator = DependencyServiceTools.GetRequired<IPlatformProviderAuthenticator>();
            _authenticationService = DependencyServiceTools.GetRequired<Services.IAuthenticationService>();
            _navigationService = DependencyServiceTools.GetRequired<INavigationService>();
            _userService = DependencyServiceTools.GetRequired<IUserApiService>();
            _logger = DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger(nameof(AuthenticationViewModel));

            // Each command binds one fixed provider. Because AuthenticateWithProvider is async
            // void, the command fires it without awaiting it.
            ContinueWithFacebookCommand = new Command(() => AuthenticateWithProvider(MobileServiceAuthenticationProvider.Facebook));
            ContinueWithGoogleCommand = new Command(() => AuthenticateWithProvider(MobileServiceAuthenticationProvider.Google));
            ContinueWithTwitterCommand = new Command(() => AuthenticateWithProvider(MobileServiceAuthenticationProvider.Twitter));
        }

        public ICommand ContinueWithFacebookCommand { get; }
        public ICommand ContinueWithGoogleCommand { get; }
        public ICommand ContinueWithTwitterCommand { get; }

        public string UserName
        {
            get => _userName;
            private set => SetProperty(ref _userName, value);
        }

        public bool IsSigningIn
        {
            get => _isSigningIn;
            private set => SetProperty(ref _isSigningIn, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public int CarouselPosition
        {
            get => _carouselPosition;
            set => SetProperty(ref _carouselPosition, value);
        }

        /// <summary>
        /// These are three fixed explainer slides that CarouselPosition indexes into. The last two
        /// captions span two lines by using Environment.NewLine.
        /// </summary>
        public ObservableCollection<CarouselItem> CarouselItems { get; } = new ObservableCollection<CarouselItem>
        {
            new CarouselItem
            {
                ImageSource = "explainer_carousel_1.png",
                Caption = "Choose a movie according to your mood, occasion, a similar movie you have watched before or anything else!",
            },
            new CarouselItem
            {
                ImageSource = "explainer_carousel_2.png",
                Caption = $"Help other movie lovers by suggesting movies that you think they’ll like!" + Environment.NewLine + "(not live yet)",
            },
            new CarouselItem
            {
                ImageSource = "explainer_carousel_3.png",
                Caption = $"Use hashtags to link to a movie from our database, that way you and others can build the ultimate watchlist!" + Environment.NewLine + "(not live yet)",
            },
        };

        /// <summary>
        /// The busy flag is not set here; the restore service raises it through the callback. The
        /// finally clears it on every outcome: nothing restored, API sign-in refused, or an
        /// exception.
        /// </summary>
        public async Task NavigatedToAsync()
        {
            try
            {
                // Check if the user is already logged in.
                var wasAuthenticationRestored = await _authenticationService.TryRestoreAuthentication(SetSigningInOn);

                if (wasAuthenticationRestored)
                {
                    // If the API sign-in returns false, nothing navigates and no ErrorMessage is
                    // set, so the user stays on this screen.
                    await SignInToApi();
                }
            }
            finally
            {
                IsSigningIn = false;
            }
        }

        /// <summary>
        /// Async void so that it can run directly from the ICommand lambdas. Other than
        /// InvalidOperationException, exceptions from the awaited calls are not caught here.
        /// </summary>
        private async void AuthenticateWithProvider(MobileServiceAuthenticationProvider provider)
        {
            try
            {
                // This clears any previous user before a new attempt. ErrorMessage is not cleared,
                // so an earlier failure text stays until it is overwritten.
                UserName = null;
                
                var success = false;

                // Only InvalidOperationException is logged and turned into a failed attempt. Since
                // success stays false, control falls through to the error branch.
                try
                {
                    success = await _authenticator.AuthenticateAsync(provider, SetSigningInOn);
                }
                catch (InvalidOperationException ex)
                {
                    _logger.LogError(ex, $"Failed to authenticate");
                }

                if (success)
                {
                    // The provider session is persisted before the API sign-in, so it stays stored
                    // even if SignInToApi then returns false.
                    await _authenticationService.PersistAuthentication();
                    await SignInToApi();
                }
                else
                {
                    UserName = null;
                    ErrorMessage = "Failed to sign in.";
                }

            }
            finally
            {
                // This clears the busy flag whether authentication succeeded, failed, or threw.
                IsSigningIn = false;
            }
        }

        /// <summary>
        /// This is shared by the restore path and the interactive path. The navigation transition
        /// happens only when the user API reports a successful sign-in.
        /// </summary>
        private async Task SignInToApi()
        {
            var successfullySignedIn = await _userService.SignInAsync();

            if (successfullySignedIn)
            {
                await _navigationService.TransitionAsync(NavigationAction.AuthenticationSucceeded);
            }
        }

        private readonly IPlatformProviderAuthenticator _authenticator;
        private readonly Services.IAuthenticationService _authenticationService;
        private readonly INavigationService _navigationService;
        private readonly IUserApiService _userService;
        private readonly ILogger _logger;

        private string _userName;
        private bool _isSigningIn;
        private string _errorMessage;
        private int _carouselPosition;

        /// <summary>
        /// This is passed as a callback so the authentication services decide when the busy state
        /// begins.
        /// </summary>
        private void SetSigningInOn() => IsSigningIn = true;

        public class CarouselItem
        {
            public string ImageSource { get; set; }
            public string Caption { get; set; }
        }
    }
}
