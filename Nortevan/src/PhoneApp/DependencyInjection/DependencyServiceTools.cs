/*
 * Helpers over the Xamarin.Forms DependencyService: one throws when no implementation is
 * registered, the other reports absence through a boolean.
 */
using Nortevan.PhoneApp.Exceptions;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.DependencyInjection
{
	public static class DependencyServiceTools
	{
		public static T GetRequired<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
		{
			var service = DependencyService.Get<T>(fetchTarget);

			// A null lookup result is treated as an unregistered service; the exception carries
			// only the type's short name.
			if (service == null)
			{
				throw new RequiredServiceNotFoundException(typeof(T).Name);
			}

			return service;
		}

		public static bool TryGet<T>(out T instance, DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
		{
			instance = DependencyService.Get<T>(fetchTarget);
			// When false, instance has still been assigned, holding null.
			return instance != null;
		}
	}
}
