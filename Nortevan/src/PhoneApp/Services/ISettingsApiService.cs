/*
 * Fetches the settings response, paired with a success flag.
 */
using System.Threading.Tasks;
using Nortevan.ApiWebService.WebService.ApiModels;

namespace Nortevan.PhoneApp.Services
{
    public interface ISettingsApiService
    {
        Task<(bool Success, SettingsGetV1ResponseModel Value)> TryGetAsync();
    }
}
