/*
 * Reads App Insights instrumentation keys from the application properties store and treats the
 * cached values as valid for seven days. On a miss or expiry it fetches all settings from the
 * settings API. It then caches both platform keys with a new expiry time, saves the store, and
 * answers from the refreshed cache. A failed fetch yields (false, default).
 */
using Nortevan.PhoneApp.DependencyInjection;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.Services
{
    public class AppSettingsService : IAppSettingsService
    { 
        private const string AndroidAppInsightsInstrumentationKeyPropertyKey = "Settings.AndroidAppInsightsInstrumentationKey";
        private const string IOSAppInsightsInstrumentationKeyPropertyKey = "Settings.IOSAppInsightsInstrumentationKey";
        private const string SettingsExpirationPropertyKey = "SettingsExpiration";

        private readonly ISettingsApiService _settingsApiService;

        public AppSettingsService()
        {
            _settingsApiService = DependencyServiceTools.GetRequired<ISettingsApiService>();
        }

        public async Task<(bool Success, Guid Value)> TryGetAndroidAppInsightsInstrumentationKey()
         {
            return await TryGetSettingAsync<Guid>(AndroidAppInsightsInstrumentationKeyPropertyKey);
         }

        public async Task<(bool Success, Guid Value)> TryGetIOSAppInsightsInstrumentationKey()
         {
            return await TryGetSettingAsync<Guid>(IOSAppInsightsInstrumentationKeyPropertyKey);
         }


         /// <summary>
         /// Refetches when the expiry is missing, is not a DateTime, has passed, or the requested
         /// key is absent. Example: expiry stored as now plus seven days and key present returns
         /// the cached value with no network call. Any refresh writes both keys, so fetching one
         /// also renews the other.
         /// </summary>
         private async Task<(bool success, T value)> TryGetSettingAsync<T>(string key)
         {
            if (
                !Application.Current.Properties.TryGetValue(SettingsExpirationPropertyKey, out var expirationValue)
                || !(expirationValue is DateTime)
                || (DateTime)expirationValue < DateTime.UtcNow
                || !Application.Current.Properties.TryGetValue(key, out var value)
            )
            {
                var (isSuccess, settings) = await _settingsApiService.TryGetAsync();

                if (!isSuccess)
                {
                    return (false, default(T));
                }

                Application.Current.Properties[AndroidAppInsightsInstrumentationKeyPropertyKey] = settings.AndroidAppInsightsInstrumentationKey;
                Application.Current.Properties[IOSAppInsightsInstrumentationKeyPropertyKey] = settings.IOSAppInsightsInstrumentationKey;
                Application.Current.Properties[SettingsExpirationPropertyKey] = DateTime.UtcNow.AddDays(7);

                // Saving makes the cached keys and expiry survive an app restart instead of living
                // only in memory.
                await Application.Current.SavePropertiesAsync();

                // Both keys used by the public methods were just written, so this lookup finds
                // them. A key never written above would report false.
                return Application.Current.Properties.TryGetValue(key, out value) ? (true, (T)value) : (false, default(T));
            }

            return (true, (T)value);
         }
    }
}
