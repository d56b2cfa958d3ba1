/*
 * Secure key-value storage in which storing and retrieving are asynchronous, deleting is
 * synchronous, and each reports success.
 */
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public interface IStorageService
    {
        bool TryDeleteSecureValue(string key);
        Task<(bool Succeeded, string Value)> TryRetrieveSecureValue(string key, string defaultValue = null);
        Task<bool> TryStoreSecureValue(string key, string value);
    }
}
