/*
 * Actions fed to the navigation service to move between screens, including success and failure
 * outcomes.
 */
namespace Nortevan.PhoneApp.Enums
{
    public enum NavigationAction
    {
        Back,
        AuthenticationSucceeded,
        AuthenticatedFailed,
        CreateNewRequest,
        CreateRequestSucceeded,
        ViewRequest,
        ViewIncomingRequests,
        ViewTutorial,
        GiveFeedback,
        GiveFeedbackSucceeded,
    }
}
