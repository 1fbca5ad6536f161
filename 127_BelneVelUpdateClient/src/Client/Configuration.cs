/*
 * Holds the connection settings an ApiClient reads: default headers, the basic-auth user name and
 * password, the timeout and the user agent, all fixed at construction.
 */
using System.Collections.Generic;

namespace BelneVel.Update.Client.Client
{
    /// <summary>
    /// Connection settings of an API client.
    /// </summary>
    internal class Configuration
    {
        public Configuration(IDictionary<string, string> defaultHeader, string username, string password, string accessToken,
            IDictionary<string, string> apiKey, IDictionary<string, string> apiKeyPrefix, string tempFolderPath,
            string dateTimeFormat, int timeout, string userAgent)
        {
            // A null header map becomes an empty one, so CreateRequest can loop over DefaultHeader
            // without a null check.
            DefaultHeader = defaultHeader ?? new Dictionary<string, string>();
            Username = username;
            Password = password;
            Timeout = timeout;
            UserAgent = userAgent;
        }

        public IDictionary<string, string> DefaultHeader { get; }

        public string Username { get; }

        public string Password { get; }

        public int Timeout { get; }

        public string UserAgent { get; }
    }
}
