/*
 * Each call builds a new Logger whose undisposed category scope prefixes all its entries.
 */
namespace Nortevan.PhoneApp.Services
{
    public class LoggerFactory : ILoggerFactory
    {
        public ILogger CreateLogger(string categoryName)
        {
            var logger = new Logger();
            logger.BeginScope(categoryName);
            return logger;
        }
    }
}
