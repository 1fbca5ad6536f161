/*
 * Tests the data the welcome window hands to its page and the offline copy of the start page site.
 * The first test puts a mocked recent file list into Caliburn's static IoC and reads the path back
 * from the page's JSON. The second test serves a small site from a local HttpListener on a free
 * loopback port. It checks that downloading through the manifest writes each listed page into a
 * temp folder with its own content.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using LanviTix.WelcomeWindow.Data;
using LanviTix.WelcomeWindow.Utils;
using Moq;
using Newtonsoft.Json.Linq;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 006's welcome window: the data handed to the page, and the offline copy of the start page site, served here
    /// by a local listener.
    /// </summary>
    public class WelcomeWindowTests
    {
        /// <summary>
        /// A recent file reaches the page with its own path between square brackets.
        /// </summary>
        [Fact]
        public void ARecentFileReachesThePageWithItsPath()
        {
            var recentFiles = new Mock<IRecentFileUserSettings>();
            // The setup matches only a request for 10 recent files.
            recentFiles.Setup(r => r.RecentFiles(10)).Returns(new[] { new RecentItem { FullPath = @"C:\Layouts\Cell.layout" } });
            // The static IoC returns this mock for IRecentFileUserSettings and null for every
            // other type.
            IoC.GetInstance = (type, key) => type == typeof(IRecentFileUserSettings) ? recentFiles.Object : null;

            // The page data comes back as a JSON string, parsed here so the first entry of
            // RecentFiles can be read by key.
            var page = JObject.Parse(DataContainer.AsJsonString(false, false));

            Assert.Equal(@"[C:\Layouts\Cell.layout]", (string)page["RecentFiles"][0]["FullPath"]);
        }

        /// <summary>
        /// The manifest lists the start page and a second page: each is stored with its own content.
        /// </summary>
        [Fact]
        public async Task EveryPageOfTheManifestIsStoredWithItsOwnContent()
        {
            // Binding port 0 makes the OS pick a free port. The listener is stopped at once so the
            // HttpListener can take that port for the base URL.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string baseUrl = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            // The start page answers both at the root and at index.html. The manifest names the
            // two pages by their file names.
            var site = new Dictionary<string, string>
            {
                ["/"] = "<title>Start</title>",
                ["/index.html"] = "<title>Start</title>",
                ["/news.html"] = "<title>News</title>",
                ["/manifest.json"] = "{ \"index.html\": { \"file\": \"index.html\" }, \"news.html\": { \"file\": \"news.html\" } }"
            };
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            using (var server = new HttpListener())
            {
                server.Prefixes.Add(baseUrl);
                server.Start();
                // The task is discarded. It answers each request with the dictionary entry for its
                // path for as long as the server is listening.
                _ = Task.Run(() =>
                {
                    while (server.IsListening)
                    {
                        HttpListenerContext context = server.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(site[context.Request.Url.AbsolutePath]);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                // The download is awaited inside the using block, so the server is still running
                // while it fetches.
                await HtmlHelper.DownloadWebContentAsync(baseUrl, baseUrl + "manifest.json", folder);
            }

            Assert.Equal("<title>Start</title>", File.ReadAllText(Path.Combine(folder, "index.html")));
            Assert.Equal("<title>News</title>", File.ReadAllText(Path.Combine(folder, "news.html")));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A minimal recent item for the mock to return. The test reads only FullPath back.
        /// </summary>
        private class RecentItem : IRecentItemModel
        {
            public string FullPath { get; set; }
        }
    }
}
