/*
 * Gives derived API services one wrapper, TryInvokeApiCall, which awaits a supplied call and
 * returns a success flag with its value instead of letting a mobile service request failure
 * propagate. On such a failure the error is first sent to the AppCenterService with method, URI,
 * status and reason. It is then written through the logger together with the filtered request
 * headers, the request body and the response body. The logger comes from the subclass constructor,
 * while the AppCenterService is resolved from the dependency container when the base constructor
 * runs, so it must be registered before any derived service is built.
 */
using Microsoft.WindowsAzure.MobileServices;
using Nortevan.PhoneApp.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp.Services
{
    /// <summary>
    /// Base for API services: wraps calls so mobile service failures are reported and logged
    /// instead of thrown.
    /// </summary>
    public abstract class ApiService
    {
        protected ILogger Logger { get; private set; }

        protected readonly IAppCenterService AppCenterService;

        protected ApiService(ILogger logger)
        {
            Logger = logger;

            AppCenterService = DependencyServiceTools.GetRequired<IAppCenterService>();
        }

        /// <summary>
        /// Only MobileServiceInvalidOperationException is caught and turned into (false, default);
        /// any other exception reaches the caller.
        /// </summary>
        protected async Task<(bool success, T value)> TryInvokeApiCall<T>(Func<Task<T>> apiCall)
        {
            try
            {
                var value = await apiCall.Invoke();

                return (true, value);
            }
            catch (MobileServiceInvalidOperationException ex)
            {
                // Telemetry is sent before the bodies are read, so it is recorded even if reading
                // a body fails afterwards.
                AppCenterService.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Method", ex.Request.Method.ToString()},
                    {"Uri", ex.Request.RequestUri.ToString()},
                    {"StatusCode", ex.Response.StatusCode.ToString()},
                    {"ReasonPhrase", ex.Response.ReasonPhrase}
                });

                string requestContent = null;

                // Bodies are read only when present; an absent body stays null, and a null
                // argument formats as empty text in the log message.
                if (ex.Request.Content != null)
                {
                    requestContent = await ex.Request.Content.ReadAsStringAsync();
                }

                string responseContent = null;

                if (ex.Response.Content != null)
                {
                    responseContent = await ex.Response.Content.ReadAsStringAsync();
                }

                // Authentication headers are dropped so tokens never reach the log.
                var requestHeaders = ex.Request.Headers == null
                    ? null
                    : string.Join(Environment.NewLine, ex.Request.Headers
                        .Where(h => !string.Equals(h.Key, "X-ZUMO-AUTH", StringComparison.OrdinalIgnoreCase)
                            && !string.Equals(h.Key, "Authorization", StringComparison.OrdinalIgnoreCase))
                        .Select(h => h.Key + ": " + string.Join(", ", h.Value)));

                // FormattableStringFactory hands the logger the template and its thirteen
                // arguments separately; placeholders 4 to 12 put newlines between the parts so
                // headers, request body and response body each start on their own line.
                Logger.LogError(FormattableStringFactory.Create("Api call {0} {1} failed: {2} {3}. {4} Request: {5} {6} {7} {8} {9} Response: {10} {11} {12}",
                    ex.Request.Method,
                    ex.Request.RequestUri,
                    ex.Response.StatusCode,
                    ex.Response.ReasonPhrase,
                    Environment.NewLine,
                    Environment.NewLine,
                    requestHeaders,
                    Environment.NewLine,
                    requestContent,
                    Environment.NewLine,
                    Environment.NewLine,
                    responseContent,
                    Environment.NewLine));

                // default(T) is null for reference types and zero for numeric types, so callers
                // must test the flag rather than the value.
                return (false, default(T));
            }
        }
    }
}
