/*
 * Creates a logger tagged with the given category name.
 */
namespace Nortevan.PhoneApp.Services
{
    // Inspired by Microsoft.Extensions.Logging.ILoggerFactory.

    public interface ILoggerFactory
    {
        ILogger CreateLogger(string categoryName);
    }
}
