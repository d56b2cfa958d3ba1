// The stand-in phone's platform (what Xamarin.Forms' Android platform gives a real phone): one UI
// thread that runs every callback in turn, and the services Xamarin.Forms asks the platform for.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Nortevan.Phone
{
    /// <summary>
    /// The UI thread: callbacks posted to it run one at a time, awaits in the app come back to it.
    /// </summary>
    public class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public UiThread()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>
        /// Runs after each callback, as the platform redraws.
        /// </summary>
        public Action AfterEach { get; set; }

        public override void Post(SendOrPostCallback callback, object state)
        {
            if (!_queue.IsAddingCompleted)
            {
                _queue.Add(() => callback(state));
            }
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            Invoke(() => callback(state));
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }

            var done = new TaskCompletionSource<T>();
            Post(_ =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);

            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action)
        {
            Invoke(() =>
            {
                action();
                return true;
            });
        }

        public void Stop()
        {
            _queue.CompleteAdding();
        }

        private void Run()
        {
            SetSynchronizationContext(this);

            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    // What an async void handler throws ends up here; a phone would show a crash.
                    Console.Error.WriteLine($"Unhandled exception on the UI thread: {e}");
                }
            }
        }
    }

    public class PlatformServices : IPlatformServices
    {
        private readonly UiThread _uiThread;

        public PlatformServices(UiThread uiThread)
        {
            _uiThread = uiThread;
        }

        public bool IsInvokeRequired => !_uiThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is fixed at Light here, whereas Xamarin.Forms on Android reads the device's
        /// night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _uiThread.Post(_ => action(), null);

        /// <summary>
        /// The app's assemblies and Xamarin.Forms.Xaml, whose resource loader reads the merged
        /// dictionaries that have no class of their own.
        /// </summary>
        public Assembly[] GetAssemblies() => new[] { typeof(PhoneApp.App).Assembly, typeof(Xamarin.Forms.Xaml.Extensions).Assembly, typeof(Application).Assembly };

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
            }));
        }

        public Ticker CreateTicker() => new UiTicker(this);

        /// <summary>
        /// Every native view measures zero by zero here, while the Android platform measures the
        /// view's native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        /// <summary>
        /// This throws here, where the Android platform downloads the stream over HTTP.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The stand-in phone loads nothing from the web.");

        /// <summary>
        /// This throws here, while Android returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The stand-in phone has no isolated storage.");

        /// <summary>
        /// This only prints the address, where Android starts an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"(opens {uri})");

        public void QuitApplication() => _uiThread.Stop();

        private class UiTicker : Ticker
        {
            private readonly PlatformServices _platform;
            private bool _enabled;

            public UiTicker(PlatformServices platform)
            {
                _platform = platform;
            }

            protected override void EnableTimer()
            {
                _enabled = true;
                _platform.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    SendSignals();
                    return _enabled;
                });
            }

            protected override void DisableTimer() => _enabled = false;
        }
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// The dictionary is empty here, whereas the Android provider fills it with the device's
        /// text styles such as Device.Styles.TitleStyle.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Keeps Application.Properties in properties.xml in the phone's data folder.
    /// </summary>
    public class PropertiesDeserializer : IDeserializer
    {
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>), new[] { typeof(Guid), typeof(DateTime) });

        private static string FilePath => Path.Combine(Phone.DataDirectory, "properties.xml");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
            {
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
            }

            using (var stream = File.OpenRead(FilePath))
            {
                return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)Serializer.ReadObject(stream));
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Phone.DataDirectory);

            using (var stream = File.Create(FilePath))
            {
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }

            return Task.CompletedTask;
        }
    }
}
