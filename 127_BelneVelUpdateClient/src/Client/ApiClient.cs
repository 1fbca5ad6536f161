/*
 * Builds RestSharp requests from a path, an HTTP method, optional query and header maps and a
 * body, then runs them on one RestClient made from the base path and a Configuration. The
 * constructor sets the timeout, the user agent and, when a user name is given, basic
 * authentication, so every request sent through CallApi or CallApiAsync carries them. Callers read
 * JSON answers back with Deserialize, which uses the same serializer settings as the request
 * bodies.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RestSharp;
using RestSharp.Authenticators;

namespace BelneVel.Update.Client.Client
{
    /// <summary>
    /// Sends the requests of the API accessors with RestSharp; bodies are JSON written with
    /// Newtonsoft, except raw byte uploads.
    /// </summary>
    internal class ApiClient
    {
        /// <summary>
        /// Shared by request bodies and Deserialize: null properties are left out of the JSON, and
        /// enums are written and read as their names rather than as numbers.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        public ApiClient(string basePath, Configuration configuration)
        {
            Configuration = configuration;
            RestClient = new RestClient(basePath) { Timeout = configuration.Timeout, UserAgent = configuration.UserAgent };
            if (configuration.Username != null)
            {
                // A missing password is sent as an empty string; when the user name is null no
                // authenticator is set and requests go out without credentials.
                RestClient.Authenticator = new HttpBasicAuthenticator(configuration.Username, configuration.Password ?? string.Empty);
            }
        }

        public Configuration Configuration { get; }

        public RestClient RestClient { get; }

        public IRestResponse CallApi(string path, Method method, IDictionary<string, string> queryParams = null,
            object body = null, IDictionary<string, string> headerParams = null)
        {
            return RestClient.Execute(CreateRequest(path, method, queryParams, body, headerParams));
        }

        public Task<IRestResponse> CallApiAsync(string path, Method method, IDictionary<string, string> queryParams = null,
            object body = null, IDictionary<string, string> headerParams = null)
        {
            return RestClient.ExecuteAsync(CreateRequest(path, method, queryParams, body, headerParams));
        }

        public T Deserialize<T>(IRestResponse response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content, SerializerSettings);
        }

        private IRestRequest CreateRequest(string path, Method method, IDictionary<string, string> queryParams, object body,
            IDictionary<string, string> headerParams)
        {
            var request = new RestRequest(path, method);
            // The configured default headers are added to every request before the per-call
            // headers.
            foreach (var header in Configuration.DefaultHeader) request.AddHeader(header.Key, header.Value);
            if (headerParams != null)
                foreach (var header in headerParams) request.AddHeader(header.Key, header.Value);
            if (queryParams != null)
                foreach (var query in queryParams)
                    if (query.Value != null) request.AddQueryParameter(query.Key, query.Value);

            // A byte array goes out unchanged as an octet-stream body, and any other non-null
            // object is serialized to JSON; with a null body the request has no body at all.
            if (body is byte[] bytes)
                request.AddParameter("application/octet-stream", bytes, ParameterType.RequestBody);
            else if (body != null)
                request.AddParameter("application/json", JsonConvert.SerializeObject(body, SerializerSettings), ParameterType.RequestBody);
            return request;
        }
    }
}
