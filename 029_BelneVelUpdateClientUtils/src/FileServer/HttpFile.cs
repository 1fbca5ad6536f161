/*
 * Represents a downloadable file at a URL. Both the existence check and the read go over HTTP
 * again on every call.
 */
using System.IO;
using System.Net;

namespace BelneVel.FileServer
{
    /// <summary>
    /// A file behind an HTTP URL. Exists asks the server with a HEAD request.
    /// </summary>
    public class HttpFile : IDownloadFile
    {
        public HttpFile(string url, string name)
        {
            Url = url;
            Name = name;
        }

        public string Url { get; }

        public string Name { get; }

        public bool Exists
        {
            get
            {
                try
                {
                    var request = WebRequest.CreateHttp(Url);
                    // HEAD asks only for status and headers, so existence is checked without
                    // downloading the body; only a 200 counts as existing.
                    request.Method = "HEAD";
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        return response.StatusCode == HttpStatusCode.OK;
                    }
                }
                catch (WebException)
                {
                    // GetResponse throws WebException for connection failures and for error
                    // statuses such as 404, and all of these report the file as missing.
                    return false;
                }
            }
        }

        /// <summary>
        /// Each call sends a fresh GET; disposing the returned stream is up to the caller.
        /// </summary>
        public Stream OpenRead() => WebRequest.CreateHttp(Url).GetResponse().GetResponseStream();
    }
}
