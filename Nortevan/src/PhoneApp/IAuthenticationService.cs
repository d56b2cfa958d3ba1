/*
 * Contract for asking whether the current user is authenticated.
 */
namespace Nortevan.PhoneApp
{
    public interface IAuthenticationService
    {
        bool IsAuthenticated();
    }
}
