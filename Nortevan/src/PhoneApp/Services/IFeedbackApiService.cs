/*
 * Posts feedback text with an optional ranking, reporting success as a boolean.
 */
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
	public interface IFeedbackApiService
	{
		Task<bool> TryPostAsync(string comment, int? ranking);
	}
}
