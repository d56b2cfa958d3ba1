/*
 * Notified after navigation, and told whether the target was newly created.
 */
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services.NavigationService
{
    public interface INavigationServiceListener
    {
        Task NavigatedToAsync(bool isNewInstance);
    }
}
