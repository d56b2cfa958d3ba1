/*
 * Checks the app's logger without a phone. LogCapture adds a TextWriterTraceListener to
 * Trace.Listeners and removes it on dispose, so capture.Log holds what the logger wrote through
 * Trace inside each using block. The first test shows the starting level drops Debug but keeps
 * Warning, and that SetLevel(Trace) lets later Debug entries through. The second shows open scopes
 * prefixing the category innermost first. Ending the outer scope out of order leaves the prefix
 * unchanged until the inner scope ends, which writes an End line under the full chain.
 */
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services;
using Xunit;

namespace Nortevan.PhoneApp.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void EntriesBelowTheLevelAreDropped()
        {
            using (var capture = new PhoneTest.LogCapture())
            {
                var logger = new LoggerFactory().CreateLogger("Category");

                // Written before SetLevel, so its absence shows the starting level is above Debug,
                // while the warning getting through shows it is at most Warning.
                logger.LogDebug($"debug before");
                logger.LogWarning($"warning");
                logger.SetLevel(LogLevel.Trace);
                logger.LogDebug($"debug after");

                Assert.DoesNotContain("debug before", capture.Log);
                Assert.Contains("Warning Category] warning", capture.Log);
                Assert.Contains("Debug Category] debug after", capture.Log);
            }
        }

        [Fact]
        public void EntriesCarryTheChainOfOpenScopes()
        {
            using (var capture = new PhoneTest.LogCapture())
            {
                var logger = new LoggerFactory().CreateLogger("Category");
                var outer = logger.BeginScope("Outer");
                var inner = logger.BeginScope("Inner");

                logger.LogInformation($"both open");
                // The outer scope ends while the inner one is still open; the next entry still
                // shows Inner/Outer/Category.
                outer.Dispose();
                logger.LogInformation($"outer ended under inner");
                inner.Dispose();
                logger.LogInformation($"both ended");

                Assert.Contains("Information Inner/Outer/Category] both open", capture.Log);
                Assert.Contains("Information Inner/Outer/Category] outer ended under inner", capture.Log);
                // The End line is matched with its exact spacing, so any change to that format
                // breaks this check.
                Assert.Contains("Information Inner/Outer/Category]  --- End: Inner --- ", capture.Log);
                Assert.Contains("Information Category] both ended", capture.Log);
            }
        }
    }
}
