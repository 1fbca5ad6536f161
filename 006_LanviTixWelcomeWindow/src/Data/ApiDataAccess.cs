/*
 * Fetches JSON from a web endpoint and maps its isActive, lastEditTime, windowWidth and
 * windowHeight fields onto properties, turning every failure into a null result.
 */
using LanviTix.WelcomeWindow.Utils;
using Newtonsoft.Json;
using System;

namespace LanviTix.WelcomeWindow.Data
{
    public class ApiDataAccess
    {
        [JsonProperty("isActive")]
        public bool? IsWelcomeWindowActive { get; set; }

        [JsonProperty("lastEditTime")]
        public long LastEditTimeUnix { get; set; }
        /// <summary>
        /// Treats lastEditTime as Unix seconds: 86400 gives 1970-01-02 00:00 (UTC-based, Kind
        /// Unspecified), while 0 or a negative value gives null.
        /// </summary>
        public DateTime? LastEditTime => LastEditTimeUnix > 0 ? DateTimeOffset.FromUnixTimeSeconds(LastEditTimeUnix).DateTime : (DateTime?)null;

        [JsonProperty("windowWidth")]
        public int WelcomeWindowWidth { get; set; }

        [JsonProperty("windowHeight")]
        public int WelcomeWindowHeight { get; set; }
        /// <summary>
        /// Creates an instance of <see cref="ApiDataAccess"/> object with the data from the API.
        /// </summary>
        /// <param name="apiUrl"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        internal static ApiDataAccess Create(string apiUrl, TimeSpan timeout)
        {
            // A failed or timed-out fetch returns null without any attempt to parse.
            if (!HtmlHelper.TryGetHtmlContent(apiUrl, out var json, timeout))
            {
                return null;
            }

            try
            {
                // Deserialize the JSON response into an ApiDataAccess object
                if (string.IsNullOrEmpty(json))
                {
                    return null;
                }

                // Malformed JSON throws and lands in the catch below, so callers get null both for
                // a bad response and for no response at all.
                return JsonConvert.DeserializeObject<ApiDataAccess>(json);
            }
            catch (Exception)
            {
                // do nothing...
            }
            return null;
        }
    }
}
