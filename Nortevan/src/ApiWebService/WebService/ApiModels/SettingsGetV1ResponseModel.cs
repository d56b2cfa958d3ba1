/*
 * Response carrying two instrumentation keys as GUIDs, one for Android and one for iOS.
 */
using System;

namespace Nortevan.ApiWebService.WebService.ApiModels
{
    public class SettingsGetV1ResponseModel
    {
        public Guid AndroidAppInsightsInstrumentationKey { get; set; }
        public Guid IOSAppInsightsInstrumentationKey { get; set; }
    }
}
