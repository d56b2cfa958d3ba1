/*
 * Drives screen changes by action, reports whether back navigation is possible, and resets to a
 * start state, Dashboard by default.
 */
using System.Threading.Tasks;
using Nortevan.PhoneApp.Enums;

namespace Nortevan.PhoneApp.Services.NavigationService
{
    public interface INavigationService
    {
        bool CanGoBack { get; }

        Task TransitionAsync(NavigationAction action, object parameter = null);
        Task ResetAsync(NavigationState startStateAuthenticated = NavigationState.Dashboard, object parameter = null);
    }
}
