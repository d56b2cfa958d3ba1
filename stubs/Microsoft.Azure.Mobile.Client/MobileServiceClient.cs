// Stand-in for the Azure Mobile Apps client (package Microsoft.Azure.Mobile.Client), which no
// registry here serves: the members the Nortevan app calls, sending JSON over HTTP to the API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        private readonly HttpClient _httpClient = new HttpClient();
        private readonly Uri _mobileAppUri;

        public MobileServiceClient(string mobileAppUri)
        {
            _mobileAppUri = new Uri(mobileAppUri.TrimEnd('/') + "/");
        }

        public MobileServiceUser CurrentUser { get; set; }

        /// <summary>
        /// Without a body the call is a POST, as the real client does.
        /// </summary>
        public Task<T> InvokeApiAsync<T>(string apiName, CancellationToken cancellationToken = default)
        {
            return SendAsync<T>(HttpMethod.Post, apiName, null, null, cancellationToken);
        }

        public Task<T> InvokeApiAsync<T>(string apiName, HttpMethod method, IDictionary<string, string> parameters, CancellationToken cancellationToken = default)
        {
            return SendAsync<T>(method, apiName, null, parameters, cancellationToken);
        }

        public Task<U> InvokeApiAsync<T, U>(string apiName, T body, CancellationToken cancellationToken = default)
        {
            return SendAsync<U>(HttpMethod.Post, apiName, JsonConvert.SerializeObject(body), null, cancellationToken);
        }

        private async Task<T> SendAsync<T>(HttpMethod method, string apiName, string body, IDictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            // A name starting with '/' is a path on the host; any other name is a custom API.
            var path = apiName.StartsWith("/") ? apiName.Substring(1) : "api/" + apiName;

            if (parameters != null && parameters.Count > 0)
            {
                path += "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            }

            var request = new HttpRequestMessage(method, new Uri(_mobileAppUri, path));
            if (CurrentUser?.MobileServiceAuthenticationToken != null)
            {
                request.Headers.Add("X-ZUMO-AUTH", CurrentUser.MobileServiceAuthenticationToken);
            }

            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }

            var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var content = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new MobileServiceInvalidOperationException($"The request could not be completed. ({response.ReasonPhrase})", request, response);
            }

            return string.IsNullOrWhiteSpace(content) ? default(T) : JsonConvert.DeserializeObject<T>(content);
        }
    }

    public class MobileServiceUser
    {
        public MobileServiceUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; set; }

        public string MobileServiceAuthenticationToken { get; set; }
    }

    /// <summary>
    /// There are only three providers here; the real enum also has MicrosoftAccount and
    /// WindowsAzureActiveDirectory.
    /// </summary>
    public enum MobileServiceAuthenticationProvider
    {
        Facebook,
        Google,
        Twitter
    }

    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        public MobileServiceInvalidOperationException(string message, HttpRequestMessage request, HttpResponseMessage response)
            : base(message)
        {
            Request = request;
            Response = response;
        }

        public HttpRequestMessage Request { get; }

        public HttpResponseMessage Response { get; }
    }
}
