/*
 * Network and file helpers for the welcome page. They probe a site with a timeout, read HTML from
 * disk or the web, and pull out the page title with a regular expression. They also copy the files
 * listed in a JSON manifest into a local folder. DownloadWebContentAsync fetches the manifest,
 * GetFilesToDownload extracts the file names, IsInsideFolder filters each target path, and
 * DownloadFile hands the content to Save, which writes text or bytes. Failures are swallowed
 * throughout, so callers see them only as status codes, false results or files that never appear.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Diagnostics;

namespace LanviTix.WelcomeWindow.Utils
{
    public static class HtmlHelper
    {
        /// <summary>
        /// Returns the reply status on success and RequestTimeout when the delay wins. A
        /// non-success reply makes EnsureSuccessStatusCode throw HttpRequestException, which ends
        /// at BadRequest like the other caught failures.
        /// </summary>
        public static async Task<HttpStatusCode> CheckWebsiteAsync(string uri, TimeSpan timeout)
        {
            using (var client = new HttpClient())
            using (var cts = new CancellationTokenSource())
            {
                var timeoutTask = Task.Delay(timeout, cts.Token);
                try
                {
                    var requestTask = client.GetAsync(uri);
                    // Waits asynchronously until the request or the timeout finishes
                    // first. A late request is not cancelled.
                    if (await Task.WhenAny(requestTask, timeoutTask).ConfigureAwait(false) == timeoutTask)
                    {
                        return HttpStatusCode.RequestTimeout;
                    }
                    // Stops the pending delay once the request has won the race.
                    cts.Cancel();
                    HttpResponseMessage response = await requestTask.ConfigureAwait(false);
                    response.EnsureSuccessStatusCode();

                    return response.StatusCode;
                }
                catch (HttpRequestException)
                {
                    // Handle other possible exceptions
                }
                catch (WebException webEx)
                {
                    // Handle WebException - This can catch issues like DNS resolution failures
                    if (webEx.Response is HttpWebResponse httpResponse)
                    {
                        // Only 403, 401 and 404 carried by a WebException are passed through; any
                        // other code falls to BadRequest below.
                        switch (httpResponse.StatusCode)
                        {
                            case HttpStatusCode.Forbidden: // 403
                                return HttpStatusCode.Forbidden;
                            case HttpStatusCode.Unauthorized: // 401
                                return HttpStatusCode.Unauthorized;
                            case HttpStatusCode.NotFound: // 404
                                return HttpStatusCode.NotFound;
                        }
                    }
                    // Handle other possible exceptions
                }
                catch (Exception ex)
                {
                    // Handle other possible exceptions
                }
            }

            return HttpStatusCode.BadRequest;
        }

        /// <summary>
        /// True only when the file exists, has content and contains a non-empty title element;
        /// otherwise title stays empty.
        /// </summary>
        public static bool TryGetTitleFromFile(string uri, out string title)
        {

            title = string.Empty;

            if (!TryGetHtmlContentFromFile(uri, out string content) ||
                string.IsNullOrEmpty(content))
            {
                return false;
            }

            if (!TryGetTitle(content, out title) ||
                string.IsNullOrEmpty(title))
            {
                return false;
            }
            return true;
        }

        public static bool TryGetTitle(string content, out string title)
        {
            title = string.Empty;
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }

            // The match is lazy and trims whitespace, so "<TITLE>  Home \n</TITLE>" gives "Home".
            // Because "." does not match newlines here, a title split across lines gives no match.
            Match match = Regex.Match(content, @"<title>\s*(.+?)\s*</title>", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                title = match.Groups[1].Value;
                return true;
            }

            return false;
        }

        public static bool TryGetHtmlContentFromFile(string uri, out string content)
        {
            content = string.Empty;

            // A missing file gives false with empty content; read errors are not caught here.
            if (!File.Exists(uri))
            {
                return false;
            }

            content = File.ReadAllText(uri);

            return true;
        }

        public static bool TryGetHtmlContent(string uri, out string content, TimeSpan timeout)
        {
            content = string.Empty;

            if (string.IsNullOrEmpty(uri))
            {
                return false;
            }

            using (var client = new HttpClient())
            using (var cts = new CancellationTokenSource())
            {
                var timeoutTask = Task.Delay(timeout, cts.Token);

                try
                {
                    var getHtmlContentAsyncTask = client.GetStringAsync(uri);
                    // Blocks the caller until either the download or the timeout finishes first.
                    if (Task.WhenAny(getHtmlContentAsyncTask, timeoutTask).Result == timeoutTask)
                    {
                        // Network access, but the specified timeout is exceeded when data is collected from the specified address
                        return false;
                    }
                    else
                    {
                        // Cancel the timeout task.
                        cts.Cancel();

                        // Reading Result rethrows a failed download wrapped by the task, and the
                        // general catch below turns that into false.
                        content = getHtmlContentAsyncTask.Result;
                        return true;
                    }
                }
                catch (HttpRequestException)
                {
                    // Handle other possible exceptions
                }
                catch (WebException)
                {
                    // Handle WebException - This can catch issues like DNS resolution failures
                }
                catch (Exception ex)
                {
                    // Handle other possible exceptions
                }
            }

            return false;
        }

        public static async Task DownloadWebContentAsync(string baseUrl, string manifestUrl, string destPath)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            using (var client = new HttpClient())
            {
                try
                {
                    // If the manifest fails to download or parse, the whole run ends before any
                    // file is fetched.
                    var manifestContent = await client.GetStringAsync(manifestUrl).ConfigureAwait(false);
                    var files = GetFilesToDownload(manifestContent);

                    foreach (var file in files)
                    {
                        var fileUrl = new Uri(new Uri(baseUrl), file).ToString();
                        var savePath = Path.Combine(destPath, file);
                        // Entries whose path would land outside destPath, such as "../x.js", are
                        // skipped.
                        if (!IsInsideFolder(destPath, savePath))
                        {
                            continue;
                        }
                        // Files are fetched one after another; a failed file returns false and the
                        // loop moves on.
                        var downloadToDisk = await DownloadFile(client, savePath, baseUrl, fileUrl).ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    // Handle the exception as per the requirement
                }
            }
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // The added separator blocks prefix matches on sibling folders: "C:\Off" becomes
            // "C:\Off\", so "C:\Offline\a.js" is rejected. The comparison ignores case.
            var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private static IEnumerable<string> GetFilesToDownload(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return Enumerable.Empty<string>();
            }

            var files = new List<string>();

            // Extract JSON data from the content
            foreach (var kvp in JObject.Parse(content))
            {
                // The manifest must be a JSON object whose property values are objects with a
                // "file" field; other values are skipped and invalid JSON throws.
                // {"a":{"file":"x.css"},"b":{"file":"x.css"}} yields one "x.css" after Distinct.
                var jsonData = kvp.Value as JObject;
                if (jsonData?["file"] != null)
                {
                    files.Add(jsonData["file"].ToString());
                }
            }

            return files.Distinct();
        }

        // Helper method to download a single file
        private static async Task<bool> DownloadFile(HttpClient client, string savePath, string baseUrl, string fileUrl)
        {
            // The extension test is case-sensitive, so a ".HTML" file takes the byte route.
            try
            {
                // HTML entries are read as text from their own URL.
                if (Path.GetExtension(savePath) == ".html")
                {
                    var response = await client.GetAsync(fileUrl).ConfigureAwait(false);
                    response.EnsureSuccessStatusCode(); // Ensure the request was successful
                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    Save(savePath, content);
                    return true;
                }

                var bytes = await client.GetByteArrayAsync(fileUrl).ConfigureAwait(false);
                Save(savePath, bytes);
                return true;
            }
            catch (Exception e)
            {
            }

            // Any download or write failure ends here as false.
            return false;
        }
        internal static void Save<T>(string savePath, T content)
        {
            // Null content returns before any directory is created.
            if (EqualityComparer<T>.Default.Equals(content, default(T)))
            {
                return;
            }

            // Missing parent folders are created first. An empty string still creates them but
            // writes no file, and any other type of T writes nothing.
            var dir = Path.GetDirectoryName(savePath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Check the type T at runtime and act accordingly
            if (content is string text && !string.IsNullOrEmpty(text))
            {
                File.WriteAllText(savePath, text);
            }
            else if (content is byte[] bytes)
            {
                File.WriteAllBytes(savePath, bytes);
            }
        }
    }
}
