extern alias api;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Nortevan.PhoneApp.Services;
using Xamarin.Forms;
using Xunit;

// The app and Xamarin.Forms are process-wide: one phone at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nortevan.PhoneApp.Tests
{
    /// <summary>
    /// Each test gets its own API stand-in on loopback, its own phone data folder, and the
    /// standard error that App Center's stand-in writes to.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        protected const string AndroidKey = "0b7a3c1e-8f2d-4c6b-9a15-3e7d2f4b8c61";
        protected const string IOSKey = "5d9e2a4f-1c3b-4e8a-b7d6-2f1a9c3e5b70";

        private readonly StringWriter _errors = new StringWriter();
        private readonly TextWriter _standardError = Console.Error;
        private WebApplication _api;
        private Phone.Phone _phone;

        protected PhoneTest()
        {
            Console.SetError(TextWriter.Synchronized(_errors));
            StartApi("http://127.0.0.1:0");
            ApiUrl = _api.Urls.First();
        }

        protected string ApiUrl { get; }

        protected string DataDirectory { get; } = Directory.CreateTempSubdirectory("nortevan-phone-").FullName;

        protected string Errors => _errors.ToString();

        /// <summary>
        /// Starts a phone on the test's API, quitting the one before; each account has its own
        /// phone data folder.
        /// </summary>
        protected Phone.Phone StartPhone(string account)
        {
            _phone?.Dispose();
            _phone = new Phone.Phone(ApiUrl, account, Path.Combine(DataDirectory, account ?? "nobody"));
            return _phone;
        }

        /// <summary>
        /// A phone whose account has signed in with Google and sees its Dashboard.
        /// </summary>
        protected Phone.Phone SignedInPhone(string account)
        {
            var phone = StartPhone(account);
            phone.WaitFor("Continue with Google");
            phone.Tap("Continue with Google");
            phone.WaitFor("welcome to Nortevan!");
            Eventually(() => Errors.Contains("AppCenter started"), "App Center was not started.");
            return phone;
        }

        /// <summary>
        /// A fresh API stand-in on the same address: it knows no one, as after losing its data.
        /// </summary>
        protected void RestartApi(string androidKey = AndroidKey, string iosKey = IOSKey)
        {
            _api.StopAsync().Wait();
            StartApi(ApiUrl, androidKey, iosKey);
        }

        /// <summary>
        /// Asks the API as the signed-in user, through the app's own service.
        /// </summary>
        protected static void Ask(string content)
        {
            Assert.True(DependencyService.Get<IQuestionApiService>().TrySubmitQuestionAsync(content).Result);
        }

        protected static void Eventually(Func<bool> condition, string what)
        {
            for (var until = DateTime.UtcNow.AddSeconds(15); !condition(); Thread.Sleep(50))
            {
                Assert.True(DateTime.UtcNow < until, what);
            }
        }

        public void Dispose()
        {
            _phone?.Dispose();
            _api.StopAsync().Wait();
            Console.SetError(_standardError);
            Directory.Delete(DataDirectory, true);
        }

        /// <summary>
        /// What the app logs while it lives.
        /// </summary>
        public sealed class LogCapture : IDisposable
        {
            private readonly StringWriter _log = new StringWriter();
            private readonly TraceListener _listener;

            public LogCapture()
            {
                _listener = new TextWriterTraceListener(_log);
                Trace.Listeners.Add(_listener);
            }

            public string Log => _log.ToString();

            public void Dispose() => Trace.Listeners.Remove(_listener);
        }

        private void StartApi(string url, string androidKey = AndroidKey, string iosKey = IOSKey)
        {
            _api = api::Nortevan.ApiWebService.ApiWebService.Create(new[]
            {
                "--urls", url,
                "--Logging:LogLevel:Default", "Warning",
                "--AndroidAppInsightsInstrumentationKey", androidKey,
                "--IOSAppInsightsInstrumentationKey", iosKey,
                "--Responders", "Sam,Kim"
            });
            _api.StartAsync().Wait();
        }
    }
}
