/*
 * Telemetry contract that sets or clears a user id, keeps named base properties whose values come
 * from callbacks, and tracks events and errors with optional property maps.
 */
using System;
using System.Collections.Generic;

namespace Nortevan.PhoneApp.Services
{
    public interface IAppCenterService
    {
        void SetUserId(string id);
        void RemoveUserId();
        void RemoveBaseProperty(string key);
        void UpdateBaseProperty(string key, Func<string> getValue);
        void TrackEvent(string name, IDictionary<string, string> properties = null);
        void TrackError(Exception exception, IDictionary<string, string> properties = null);
    }
}
