/*
 * Sends analytics events and handled errors to App Center, merging each call's own properties with
 * a set of base properties whose values are computed only when something is sent. Base properties
 * live in a dictionary keyed by name. SetUserId and RemoveUserId keep the App Center user id and
 * the "UserId" base property in step.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Nortevan.PhoneApp.Services
{
    public class AppCenterService : IAppCenterService
    {
        /// <summary>
        /// Values are stored as factories, so each event records the value current at send time
        /// rather than the value at registration.
        /// </summary>
        private readonly Dictionary<string, System.Func<string>> _baseProperties = new Dictionary<string, System.Func<string>>();

        public void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Analytics.TrackEvent(name, BuildProperties(properties));
        }

        public void TrackError(System.Exception exception, IDictionary<string, string> properties = null)
        {
            Crashes.TrackError(exception, BuildProperties(properties));
        }

        /// <summary>
        /// Copies the caller's properties first, so a caller key beats a base property of the same
        /// name: caller {"UserId":"x"} keeps "x". Null input yields only the base properties. The
        /// copy leaves the caller's dictionary untouched.
        /// </summary>
        private Dictionary<string, string> BuildProperties(IDictionary<string, string> properties)
        {
            var buildProperties = properties != null
                ? properties.ToDictionary(x => x.Key, x => x.Value)
                : new Dictionary<string, string>();

            foreach (var baseProperty in _baseProperties)
            { 
                if (!buildProperties.ContainsKey(baseProperty.Key))
                {
                    buildProperties.Add(baseProperty.Key, baseProperty.Value.Invoke());
                }
            }

            return buildProperties;
        }

        public void UpdateBaseProperty(string key, System.Func<string> getValue)
        {
            _baseProperties[key] = getValue;
        }

        public void RemoveBaseProperty(string key)
        {
            _baseProperties.Remove(key);
        }

        public void SetUserId(string id)
        { 
            AppCenter.SetUserId(id);
            // The lambda captures id, so it yields this id until SetUserId or UpdateBaseProperty
            // replaces it.
            _baseProperties["UserId"] = () => id;
        }

        public void RemoveUserId()
        {
            AppCenter.SetUserId(null);
            _baseProperties.Remove("UserId");
        }
    }
}
