/*
 * Logging contract with a generic Log entry point taking level, state, exception and formatter,
 * plus level checks, level setting, scoped state and per-level convenience methods.
 */
using System;
using Nortevan.PhoneApp.Enums;

namespace Nortevan.PhoneApp.Services
{
    // Inspired by Microsoft.Extensions.Logging.ILogger.

    public interface ILogger
    {
        /// <summary>
        /// The returned IDisposable is the handle for the scope, ended by disposing it.
        /// </summary>
        IDisposable BeginScope<TState>(TState state);
        void Log<TState>(LogLevel logLevel, TState state, Exception exception, Func<TState, Exception, string> formatter);
        bool IsEnabled(LogLevel logLevel);
        void SetLevel(LogLevel logLevel);

        /// <summary>
        /// Each level has a message-only form and a form with an exception; FormattableString keeps
        /// the format and its arguments separate, so an implementation can read them apart.
        /// </summary>
        void LogCritical(FormattableString message);
        void LogCritical(Exception exception, FormattableString message);

        void LogDebug(FormattableString message);
        void LogDebug(Exception exception, FormattableString message);

        void LogError(FormattableString message);
        void LogError(Exception exception, FormattableString message);

        void LogInformation(FormattableString message);
        void LogInformation(Exception exception, FormattableString message);

        void LogTrace(FormattableString message);
        void LogTrace(Exception exception, FormattableString message);

        void LogWarning(FormattableString message);
        void LogWarning(Exception exception, FormattableString message);
    }
}
