using Microsoft.WindowsAzure.MobileServices;

namespace Nortevan.PhoneApp.Locators
{
    /// <summary>
    /// This interface is used by classes that
    /// need an instance of Mobile Service Client.
    /// </summary>
    public interface IMobileServiceClientLocator
    {
        /// <summary>
        /// Gets the Azure App Service Client
        /// </summary>
        MobileServiceClient Client { get; }
    }
}
