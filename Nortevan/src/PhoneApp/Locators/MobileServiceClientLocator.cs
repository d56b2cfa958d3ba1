/*
 * Holds one MobileServiceClient per locator instance, created with the locator from
 * Constants.ApplicationURL.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace Nortevan.PhoneApp.Locators
{
  public class MobileServiceClientLocator : IMobileServiceClientLocator
  {
    public MobileServiceClient Client { get; } = new MobileServiceClient(Constants.ApplicationURL);
  }
}
