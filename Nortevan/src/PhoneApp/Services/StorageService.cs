/*
 * Wraps Xamarin.Essentials SecureStorage with logging and reports failures as boolean results
 * instead of exceptions. Store and retrieve catch every exception, send it to the App Center
 * service when one is registered, and log it. Only key names are ever logged, never the stored
 * values.
 */
using System;
using System.Threading.Tasks;
using Nortevan.PhoneApp.DependencyInjection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.Services
{
    public class StorageService : IStorageService
    {
        private readonly ILogger _logger;

        public StorageService()
        {
            _logger = DependencyServiceTools.GetRequired<ILoggerFactory>().CreateLogger("StorageService");
        }

        /// <summary>
        /// Returns true once SetAsync completes. On any exception it returns false after reporting
        /// and logging the error.
        /// </summary>
        public async Task<bool> TryStoreSecureValue(string key, string value)
        {
            _logger.LogInformation($"Storing key {key} to secure storage.");

            try
            {
                await SecureStorage.SetAsync(key, value);
                _logger.LogInformation($"Stored key {key} to secure storage.");
                return true;
            }
            catch (Exception e)
            {
                DependencyService.Get<IAppCenterService>()?.TrackError(e);
                _logger.LogError(e, $"Failed to store secure value");
                return false;
            }
        }

        /// <summary>
        /// A missing key and a failed read end the same way: SecureStorage returns null for an
        /// absent key, which falls through, and a caught exception also falls through. Either way
        /// the result is (false, defaultValue). Example: a missing key with defaultValue "x" yields
        /// (false, "x").
        /// </summary>
        public async Task<(bool Succeeded, string Value)> TryRetrieveSecureValue(string key, string defaultValue = null)
        {
            _logger.LogInformation($"Retrieving key {key} from secure storage.");

            try
            {
                var value = await SecureStorage.GetAsync(key);

                if (value != null)
                {
                    _logger.LogInformation($"Retrieved key {key} from secure storage.");
                    return (true, value);
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<IAppCenterService>()?.TrackError(e);
                _logger.LogWarning(e, $"Failed to retrieve key {key} from secure value.");
            }

            _logger.LogInformation($"Key {key} not found or could not be loaded from secure storage.");
            return (false, defaultValue);
        }

        /// <summary>
        /// Synchronous. It returns SecureStorage.Remove's own result, with no exception handling
        /// here.
        /// </summary>
        public bool TryDeleteSecureValue(string key)
        {
            _logger.LogInformation($"Deleting key {key} from secure storage.");

            return SecureStorage.Remove(key);
        }
    }
}
