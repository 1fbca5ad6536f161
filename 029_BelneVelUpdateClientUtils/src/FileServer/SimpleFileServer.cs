/*
 * Publishes registered files over HTTP. The constructor fixes a port and a base Url; RegisterFile
 * maps a relative path to a file and returns its full URL. Start opens the listener and runs Serve
 * in the background, and Dispose stops the listener, which ends Serve. The case-insensitive
 * concurrent dictionary is the only state shared between registering callers and the serving task,
 * so files can be registered before or after Start.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace BelneVel.FileServer
{
    /// <summary>
    /// Serves registered files over HTTP at http://{host name}:{free port}/{name}/{sub path}/{file}
    /// until disposed.
    /// </summary>
    public class SimpleFileServer : IFileServer
    {
        private readonly ConcurrentDictionary<string, IDownloadFile> files =
            new ConcurrentDictionary<string, IDownloadFile>(StringComparer.OrdinalIgnoreCase);
        private readonly HttpListener listener = new HttpListener();
        private readonly string name;
        private readonly int port;

        public SimpleFileServer(string name)
        {
            // The escaped name is the first path segment of every URL, and Serve uses its length
            // to cut that segment off.
            this.name = Uri.EscapeDataString(name);
            port = GetFreePort();
            Url = $"http://{Dns.GetHostName()}:{port}/{this.name}";
        }

        public string Url { get; }

        public string RegisterFile(string subPath, IDownloadFile file)
        {
            // For example, subPath "\pkg\v1\" and a file named "a b.zip" give "pkg/v1/a%20b.zip".
            // Only the file name is escaped, and registering the same relative path again replaces
            // the earlier file.
            var relative = string.IsNullOrEmpty(subPath)
                ? Uri.EscapeDataString(file.Name)
                : subPath.Trim('/', '\\').Replace('\\', '/') + "/" + Uri.EscapeDataString(file.Name);
            files[relative] = file;
            return Url + "/" + relative;
        }

        public void Start()
        {
            // The + wildcard accepts requests for any host name on the port, while Url advertises
            // the machine's DNS name.
            listener.Prefixes.Add($"http://+:{port}/{name}/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            // Stopping first makes IsListening false, so the pending GetContextAsync in Serve ends
            // up in its filtered catch and the loop returns.
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!listener.IsListening)
                {
                    // Only exceptions raised after the listener has stopped are swallowed here;
                    // exceptions raised while it still listens are not caught.
                    return;
                }

                // Drops the leading "/" + name + "/". For name "updates" and the path
                // "/updates/pkg/a.zip", 7 + 2 = 9 characters are skipped, leaving "pkg/a.zip",
                // which is looked up in the dictionary.
                var path = context.Request.Url.AbsolutePath.Substring(name.Length + 2);
                using (var response = context.Response)
                {
                    if (!files.TryGetValue(path, out var file) || !file.Exists)
                    {
                        // Continue leaves the using block, so the response is still disposed and
                        // the 404 goes out with an empty body.
                        response.StatusCode = 404;
                        continue;
                    }

                    using (var stream = file.OpenRead())
                    {
                        await stream.CopyToAsync(response.OutputStream).ConfigureAwait(false);
                    }
                }
            }
        }

        private static int GetFreePort()
        {
            // Port 0 lets the operating system choose a free port; it is read back and released so
            // HttpListener can bind it in Start.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return freePort;
        }
    }
}
