/*
 * Fetches each platform's instrumentation key as a GUID paired with a success flag.
 */
using System;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public interface IAppSettingsService
    {
        Task<(bool Success, Guid Value)> TryGetAndroidAppInsightsInstrumentationKey();
        Task<(bool Success, Guid Value)> TryGetIOSAppInsightsInstrumentationKey();
    }
}
