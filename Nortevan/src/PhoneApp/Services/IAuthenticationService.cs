/*
 * Checks, saves and restores sign-in state; restoring reports success and accepts an optional
 * callback.
 */
using System;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    public interface IAuthenticationService
    {
        bool IsAuthenticated();
        Task PersistAuthentication();
        Task<bool> TryRestoreAuthentication(Action signingInCallback = null);
    }
}
