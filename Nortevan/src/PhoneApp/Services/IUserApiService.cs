/*
 * User API client that holds the current user, fetches the signed-in identity with its claims, and
 * signs in.
 */
using Nortevan.ApiWebService.WebService.ApiModels;
using Nortevan.PhoneApp.Authentication;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public interface IUserApiService
    {
        UserGetV1ResponseModel CurrentUser { get; }

        Task<(bool Success, AppServiceIdentity Value)> TryGetIdentityAsync();
        Task<bool> SignInAsync();
    }
}
