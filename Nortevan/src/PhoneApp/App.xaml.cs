/*
 * Serves as the Xamarin.Forms application root. The constructor registers every service
 * implementation with DependencyService, loads the XAML and then resets navigation. Those
 * registrations must come before the first GetRequired call. On start, the per-platform
 * instrumentation keys are read from app settings and used to start App Center analytics and crash
 * reporting.
 */
using System;
using System.Collections.Generic;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Locators;
using Nortevan.PhoneApp.Services;
using Nortevan.PhoneApp.Services.NavigationService;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using System.Linq;

namespace Nortevan.PhoneApp
{
    public partial class App : Application
    {
        public App()
        {
            ConfigureServices();

            InitializeComponent();

            // The returned task is not awaited, so the constructor returns before the navigation
            // reset finishes.
            DependencyServiceTools.GetRequired<INavigationService>().ResetAsync();
        }

        /// <summary>
        /// Each call maps an interface to the concrete type that DependencyService creates when the
        /// interface is resolved.
        /// </summary>
        private static void ConfigureServices()
        {
            DependencyService.Register<Services.IAppCenterService, Services.AppCenterService>();
            DependencyService.Register<IAppSettingsService, AppSettingsService>();
            DependencyService.Register<Services.IAuthenticationService, AuthenticationService>();
            DependencyService.Register<IFeedbackApiService, FeedbackApiService>();
            DependencyService.Register<INavigationService, NavigationService>();
            DependencyService.Register<IMobileServiceClientLocator, MobileServiceClientLocator>();
            DependencyService.Register<ILoggerFactory, LoggerFactory>();
            DependencyService.Register<IQuestionApiService, QuestionApiService>();
            DependencyService.Register<ISettingsApiService, SettingsApiService>();
            DependencyService.Register<IStorageService, StorageService>();
            DependencyService.Register<ITutorialService, TutorialService>();
            DependencyService.Register<IUserApiService, UserApiService>();
        }

        protected async override void OnStart()
        {
            // GlobalInstance asks for the shared instance rather than a new one per call.
            var appSettingsService = DependencyServiceTools.GetRequired<IAppSettingsService>(DependencyFetchTarget.GlobalInstance);
            // The entries are joined with semicolons. With both keys the result is
            // "android=a;ios=b", and with only the iOS key it is "ios=b".
            var instrumentationEntries = new List<string>();

            var (hasAndroidKey, androidInstrumentationKey) = await appSettingsService.TryGetAndroidAppInsightsInstrumentationKey();
            if (hasAndroidKey)
            {
                instrumentationEntries.Add($"android={androidInstrumentationKey}");
            }

            var (hasIosKey, iosInstrumentationKey) = await appSettingsService.TryGetIOSAppInsightsInstrumentationKey();
            if (hasIosKey)
            {
               instrumentationEntries.Add($"ios={iosInstrumentationKey}");
            }

            // If neither key is found, App Center is never started, so analytics and crash
            // reporting stay off.
            if (instrumentationEntries.Any())
            {
                AppCenter.Start(string.Join(";", instrumentationEntries), typeof(Analytics), typeof(Crashes));
            }
        }

        /// <summary>
        /// The sleep and resume hooks do nothing.
        /// </summary>
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
