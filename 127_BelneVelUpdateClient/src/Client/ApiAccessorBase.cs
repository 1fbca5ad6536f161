/*
 * Base of the API accessors. Call and CallAsync send a request through ApiClient and pass the
 * response to Check. Get and GetAsync then deserialize that checked response to T. Check asks
 * ExceptionFactory for an exception for the method name and response and throws it; with no
 * ExceptionFactory set, every response is returned as is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RestSharp;

namespace BelneVel.Update.Client.Client
{
    /// <summary>
    /// Common part of the generated API accessors: sends a request and turns an error answer into
    /// the exception that ExceptionFactory resolves.
    /// </summary>
    internal abstract class ApiAccessorBase : IApiAccessor
    {
        protected ApiAccessorBase(ApiClient apiClient)
        {
            ApiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
            // Starts as the client's Configuration; assigning the property later changes it only
            // for this accessor.
            Configuration = apiClient.Configuration;
        }

        public ApiClient ApiClient { get; }

        public Configuration Configuration { get; set; }

        public ExceptionFactory ExceptionFactory { get; set; }

        public string GetBasePath()
        {
            // Null when the RestClient has no BaseUrl.
            return ApiClient.RestClient.BaseUrl?.ToString();
        }

        protected IRestResponse Call(string methodName, string path, Method method = Method.GET, IDictionary<string, string> query = null,
            object body = null, IDictionary<string, string> headers = null)
        {
            return Check(methodName, ApiClient.CallApi(path, method, query, body, headers));
        }

        protected async Task<IRestResponse> CallAsync(string methodName, string path, Method method = Method.GET,
            IDictionary<string, string> query = null, object body = null, IDictionary<string, string> headers = null)
        {
            return Check(methodName, await ApiClient.CallApiAsync(path, method, query, body, headers).ConfigureAwait(false));
        }

        protected T Get<T>(string methodName, string path, Method method = Method.GET, IDictionary<string, string> query = null,
            object body = null, IDictionary<string, string> headers = null)
        {
            // Check runs before deserialization, so an answer that ExceptionFactory rejects throws
            // instead of being deserialized.
            return ApiClient.Deserialize<T>(Call(methodName, path, method, query, body, headers));
        }

        protected async Task<T> GetAsync<T>(string methodName, string path, Method method = Method.GET,
            IDictionary<string, string> query = null, object body = null, IDictionary<string, string> headers = null)
        {
            return ApiClient.Deserialize<T>(await CallAsync(methodName, path, method, query, body, headers).ConfigureAwait(false));
        }

        protected static Stream ToStream(IRestResponse response)
        {
            // A response without raw bytes gives an empty stream rather than null.
            return new MemoryStream(response.RawBytes ?? new byte[0]);
        }

        private IRestResponse Check(string methodName, IRestResponse response)
        {
            // A null factory or a null result means the response is accepted.
            var exception = ExceptionFactory?.Invoke(methodName, response);
            if (exception != null) throw exception;
            return response;
        }
    }
}
