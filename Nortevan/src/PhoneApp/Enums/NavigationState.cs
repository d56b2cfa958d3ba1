/*
 * Named states of the navigation flow, one per screen plus Any.
 */
namespace Nortevan.PhoneApp.Enums
{
    public enum NavigationState
    {
        Any,
        Authentication,
        Dashboard,
        Request,
        CreateRequest,
        IncomingRequests,
        Feedback,
        Tutorial
    }
}
