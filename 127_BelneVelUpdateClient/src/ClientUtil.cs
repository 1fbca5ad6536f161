/*
 * Turns a controller address into the update service URL, either throwing on bad input or
 * reporting success through a bool and an out value.
 */
using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// Builds the service URL from a controller address: "10.0.0.5" or "host:port" becomes
    /// "https://10.0.0.5/UpdateService"; a given http or https URL keeps its scheme and authority.
    /// </summary>
    public static class ClientUtil
    {
        private const string ServicePath = "/UpdateService";

        public static Uri CreateUpdateServiceUrl(this string server)
        {
            if (!server.TryCreateUpdateServiceUrl(out var url))
            {
                throw new ArgumentException($"'{server}' is no valid update service address.", nameof(server));
            }

            return url;
        }

        public static bool TryCreateUpdateServiceUrl(this string server, out Uri url)
        {
            url = null;
            // Null, empty or blank input fails without throwing, and url stays null.
            if (string.IsNullOrWhiteSpace(server)) return false;
            var text = server.Trim();
            if (!text.StartsWith(Uri.UriSchemeHttp + "://", StringComparison.OrdinalIgnoreCase) &&
                !text.StartsWith(Uri.UriSchemeHttps + "://", StringComparison.OrdinalIgnoreCase))
            {
                text = Uri.UriSchemeHttps + "://" + text;
            }

            if (!Uri.TryCreate(text, UriKind.Absolute, out var parsed) || string.IsNullOrEmpty(parsed.Host)) return false;
            url = new Uri(parsed.GetLeftPart(UriPartial.Authority) + ServicePath);
            return true;
        }
    }
}
