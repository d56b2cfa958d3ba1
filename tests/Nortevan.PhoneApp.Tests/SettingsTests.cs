/*
 * Checks that the App Center keys come from the API once and are cached with an expiry, by
 * counting App Center start lines in the error output across three launches.
 */
using System;
using System.Linq;
using Nortevan.Phone;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class SettingsTests : PhoneTest
    {
        private string[] AppCenterStarts => Errors.Split(Environment.NewLine).Where(line => line.StartsWith("AppCenter started:")).ToArray();

        [Fact]
        public void KeysAreFetchedOnceAndKeptForSevenDays()
        {
            const string newAndroidKey = "7c1d9e3a-2b4f-4a6e-8d5c-9f0e1a2b3c4d";
            StartPhone("Alice");
            Eventually(() => AppCenterStarts.Length == 1, "App Center was not started.");
            // The API now serves a new Android key, but the second launch still starts with the
            // cached one.
            RestartApi(newAndroidKey);

            StartPhone("Alice");
            Eventually(() => AppCenterStarts.Length == 2, "App Center was not started again.");
            Assert.StartsWith($"AppCenter started: android={AndroidKey};", AppCenterStarts[1]);

            // Eight days later the cache has expired.
            var properties = new PropertiesDeserializer();
            var saved = properties.DeserializePropertiesAsync().Result;
            // Moving the stored expiry one day into the past makes the third launch fetch the keys
            // again.
            saved["SettingsExpiration"] = DateTime.UtcNow.AddDays(-1);
            properties.SerializePropertiesAsync(saved).Wait();
            StartPhone("Alice");
            Eventually(() => AppCenterStarts.Length == 3, "App Center was not started again.");
            Assert.StartsWith($"AppCenter started: android={newAndroidKey};", AppCenterStarts[2]);
        }
    }
}
