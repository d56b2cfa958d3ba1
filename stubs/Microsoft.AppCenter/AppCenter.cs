// Stand-in for App Center (packages Microsoft.AppCenter, .Analytics and .Crashes), which no
// registry here serves and which is an outside analytics service: nothing is recorded before
// Start; after it, each event and error is one line on standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static bool IsStarted { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            IsStarted = true;
            Console.Error.WriteLine($"AppCenter started: {appSecret} ({string.Join(", ", services.Select(s => s.Name))})");
        }

        public static void SetUserId(string userId)
        {
            Write($"user id: {userId ?? "(none)"}");
        }

        internal static void Write(string line)
        {
            if (IsStarted)
            {
                Console.Error.WriteLine($"AppCenter {line}");
            }
        }

        internal static string Format(IDictionary<string, string> properties)
        {
            return properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            AppCenter.Write($"event: {name} {AppCenter.Format(properties)}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            AppCenter.Write($"error: {exception.GetType().Name}: {exception.Message} {AppCenter.Format(properties)}");
        }
    }
}
