/*
 * Writes leveled, timestamped log lines to the debug output and tags each one with a stack of
 * named scopes. Every Log* convenience method funnels into Log. Log drops entries below the
 * threshold set by SetLevel (Information by default), pops disposed scopes off the top of the
 * stack, and prefixes the message with the date, the level and the live scope names. BeginScope
 * pushes a LoggerScope that writes its own Start and End lines through this same logger, so those
 * markers obey the same threshold. One instance's scope stack is shared by every call made on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nortevan.PhoneApp.Enums;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.Services
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Minimum level, compared by the LogEntry enum's numeric value; Log discards any entry
        /// whose level is lower.
        /// </summary>
        private LogLevel _logLevel;
        /// <summary>
        /// The most recent scope is on top. Dispose only flags a scope; PruneLoggerScopes removes
        /// it later.
        /// </summary>
        private readonly Stack<LoggerScope> _loggerScopes = new Stack<LoggerScope>();

        public Logger()
        {
            SetLevel(LogLevel.Information);
        }

        /// <summary>
        /// The LoggerScope constructor logs the Start line before the push, so that line does not
        /// yet carry the new scope's name. Callers end the scope by disposing the returned object.
        /// A null reference-type state throws at state.ToString().
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            var loggerScope = new LoggerScope(state.ToString(), this);
            _loggerScopes.Push(loggerScope);
            return loggerScope;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // A level equal to the threshold is enabled.
            return logLevel >= _logLevel;
        }

        public void SetLevel(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        public void LogTrace(FormattableString message)
        {
            Log(LogLevel.Trace, message, null, null);
        }

        public void LogTrace(Exception exception, FormattableString message)
        {
            Log(LogLevel.Trace, message, exception, null);
        }

        public void LogDebug(FormattableString message)
        {
            Log(LogLevel.Debug, message, null, null);
        }

        public void LogDebug(Exception exception, FormattableString message)
        {
            Log(LogLevel.Debug, message, exception, null);
        }

        public void LogInformation(FormattableString message)
        {
            Log(LogLevel.Information, message, null, null);
        }

        public void LogInformation(Exception exception, FormattableString message)
        {
            Log(LogLevel.Information, message, exception, null);
        }

        public void LogWarning(FormattableString message)
        {
            Log(LogLevel.Warning, message, null, null);
        }

        public void LogWarning(Exception exception, FormattableString message)
        {
            Log(LogLevel.Warning, message, exception, null);
        }

        public void LogError(FormattableString message)
        {
            Log(LogLevel.Error, message, null, null);
        }

        public void LogError(Exception exception, FormattableString message)
        {
            Log(LogLevel.Error, message, exception, null);
        }

        public void LogCritical(FormattableString message)
        {
            Log(LogLevel.Critical, message, null, null);
        }

        public void LogCritical(Exception exception, FormattableString message)
        {
            Log(LogLevel.Critical, message, exception, null);
        }

        /// <summary>
        /// A null formatter falls back to LogFormatter. Example: with a scope "Sync" begun on a
        /// logger whose factory scope is "StorageService", a warning becomes "[&lt;short
        /// date/time&gt; Warning Sync/StorageService] message", because a Stack enumerates newest
        /// first.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }

            if (formatter == null)
            {
                formatter = LogFormatter;
            }

            var contents = new List<string>
            {
                DateTimeOffset.Now.ToString("g"),
                logLevel.ToString(),
            };

            // Only disposed scopes at the top are popped. A disposed scope beneath a live one
            // stays listed until every scope above it is disposed.
            PruneLoggerScopes();

            if (_loggerScopes.Count > 0)
            {
                contents.Add(string.Join("/", _loggerScopes));
            }

            var logEntry = $"[{string.Join(" ", contents)}] {formatter(state, exception)}";
            WriteToLog(logEntry);
        }

        /// <summary>
        /// Builds attributes from the time and the current scope path. For a FormattableString
        /// state, each argument's text is split by Chunk(115), and each piece is stored as
        /// arg{i}.{j} (e.g. arg0.0, arg0.1). A null argument is stored as arg{i} = "Null". The
        /// event is named by the format template; any other state uses the full log entry as the
        /// name.
        /// </summary>
        private void TrackInAppCenter<TState>(TState state, string logEntry)
        {
            var attributes = new Dictionary<string, string>
            {
                ["datetime"] = DateTimeOffset.Now.ToString("g"),
                ["scope"] = string.Join("/", _loggerScopes),
            };

            if (state is FormattableString formattableString && state != null)
            {
                for (var i = 0; i < formattableString.ArgumentCount; i++)
                {
                    var arg = formattableString.GetArgument(i);
                    if (arg != null)
                    {
                        var args = arg.ToString().Chunk(115).ToList();
                        for (var j = 0; j < args.Count; j++)
                        {
                            attributes[$"arg{i}.{j}"] = args[j];
                        }
                    }
                    else
                    {
                        attributes[$"arg{i}"] = "Null";
                    }
                }

                var appCenterService = DependencyService.Get<IAppCenterService>();
                appCenterService?.TrackEvent(formattableString.Format, attributes);
                return;
            }

            var appCenterService2 = DependencyService.Get<IAppCenterService>();
            appCenterService2?.TrackEvent(logEntry, attributes);
        }

        private void PruneLoggerScopes()
        {
            while (_loggerScopes.Count > 0 && _loggerScopes.Peek().IsDisposed)
            {
                _loggerScopes.Pop();
            }
        }

        private void WriteToLog(string logEntry)
        {
            System.Diagnostics.Debug.WriteLine(logEntry);
        }

        /// <summary>
        /// Joins the state text and the exception details with newlines, skipping whitespace-only
        /// state. Inner exceptions recurse with an empty state, so the whole chain is written, each
        /// level prefixed with "Inner exception".
        /// </summary>
        private string LogFormatter<TState>(TState state, Exception exception)
        {
            var contents = new List<string>();

            if (state != null && !string.IsNullOrWhiteSpace(state.ToString()))
            {
                contents.Add(state.ToString());
            }

            if (exception != null)
            {
                contents.Add($"{exception.GetType().Name}: {exception.Message} {Environment.NewLine} {exception.StackTrace}");

                if (exception.InnerException != null)
                {
                    contents.Add($"Inner exception {LogFormatter(string.Empty, exception.InnerException)}");
                }
            }

            return string.Join(Environment.NewLine, contents);
        }

        private class LoggerScope : IDisposable
        {
            private readonly string _state;
            private readonly ILogger _logger;

            public bool IsDisposed { get; private set; }

            public LoggerScope(string state, Logger logger)
            {
                _state = state;
                _logger = logger;
                Start();
            }

            private void Start()
            {
                _logger.LogInformation($" --- Start: {_state} --- ");
            }

            private void End()
            {
                _logger.LogInformation($" --- End: {_state} --- ");
            }

            /// <summary>
            /// End is logged before IsDisposed is set, so the End line still shows this scope in
            /// its prefix. Each call to Dispose logs another End line.
            /// </summary>
            public void Dispose()
            {
                End();
                IsDisposed = true;
            }

            public override string ToString()
            {
                return _state;
            }
        }
    }
}
