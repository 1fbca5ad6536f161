// Stand-in for the controller's REST update service (a service on the robot controller, not available here): only the calls the update client makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UpdateServiceStandIn
{
    /// <summary>
    /// Plain HTTP stand-in at http://127.0.0.1:{port}/UpdateService/v1 keeping its jobs in memory.
    /// A job moves one step per poll once executed: Downloading (while a package without download
    /// URL waits for its upload) -> DependencyCheck -> Executing -> Succeeded, and then offers one
    /// result file per action.
    /// </summary>
    public sealed class StandInUpdateService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<JObject> jobs = new List<JObject>();
        private readonly Dictionary<string, MemoryStream> uploads = new Dictionary<string, MemoryStream>();
        private readonly Dictionary<string, string> uploadPackages = new Dictionary<string, string>();
        private readonly object sync = new object();
        private int nextId;

        public StandInUpdateService(int port)
        {
            BaseUrl = $"http://127.0.0.1:{port}/UpdateService/v1";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/UpdateService/");
            listener.Start();
            Task.Run(Serve);
        }

        public string BaseUrl { get; }

        /// <summary>Name and bytes of every completed package upload.</summary>
        public Dictionary<string, byte[]> UploadedPackages { get; } = new Dictionary<string, byte[]>();

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                try { Handle(context); }
                catch (Exception ex) { Answer(context, 500, ex.Message); }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Substring("/UpdateService/v1".Length).TrimEnd('/');
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            var method = request.HttpMethod;
            var query = request.QueryString;
            string body = null;
            if (method != "PUT")
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();

            lock (sync)
            {
                if (path == "/ServiceInfo")
                    Json(context, new JObject
                    {
                        ["ProductName"] = "UpdateService", ["ProductVersion"] = "1.0", ["Version"] = "1.0",
                        ["Resources"] = new JArray(Resource("/UpdateJobs"), Resource("/ActiveUpdateJob"), Resource("/ActiveUpdateJob/Packages"))
                    });
                else if (path == "/ServiceFeatures")
                    Json(context, new JArray(new JObject { ["FeatureName"] = "RestartBehaviour", ["FeatureVersion"] = "1.0" }));
                else if (path == "/PackageTypes")
                    Json(context, new JArray("kss", "option", "script", "msi"));
                else if (path == "/InstalledPackages")
                    Json(context, new JArray());
                else if (path == "/ActiveUpdateJob" && method == "GET")
                {
                    var active = jobs.FirstOrDefault(j => (bool)j["IsActive"]);
                    if (active == null) Answer(context, 404, "No active update job.");
                    else Json(context, Advance(active));
                }
                else if (path == "/ActiveUpdateJob/Packages" && method == "POST")
                {
                    var id = Guid.NewGuid().ToString("N");
                    uploads[id] = new MemoryStream();
                    uploadPackages[id] = query["packageName"];
                    Json(context, new JObject { ["UploadId"] = id });
                }
                else if (parts.Length == 3 && parts[0] == "ActiveUpdateJob" && method == "PUT")
                    Upload(context, parts[2], query["uploadType"]);
                else if (path == "/UpdateJobs" && method == "POST")
                    Json(context, Create(JObject.Parse(body)));
                else if (path == "/UpdateJobs" && method == "GET")
                    Json(context, new JArray(jobs.Where(j => query["id"] == null || (string)j["Id"] == query["id"])));
                else if (parts.Length >= 2 && parts[0] == "UpdateJobs")
                {
                    var job = jobs.FirstOrDefault(j => (string)j["Id"] == parts[1]);
                    if (job == null) Answer(context, 404, "Update job not found.");
                    else if (parts.Length == 2 && method == "GET") Json(context, Advance(job));
                    else if (parts.Length == 2 && method == "PATCH") Json(context, Patch(job, JObject.Parse(body)));
                    else if (parts.Length == 2 && method == "DELETE") { jobs.Remove(job); Answer(context, 204, string.Empty); }
                    else if (parts.Length == 3 && parts[2] == "Messages") Json(context, new JArray());
                    else if (parts.Length == 3 && parts[2] == "Files") Json(context, Files(job));
                    else if (parts.Length == 4 && parts[2] == "Files") ResultFile(context, job, parts[3], query["actionId"]);
                    else Answer(context, 404, "Unknown resource.");
                }
                else Answer(context, 404, "Unknown resource.");
            }
        }

        private JObject Create(JObject instructionSet)
        {
            if (jobs.Any(j => (bool)j["IsActive"])) throw new InvalidOperationException("An update job is already active.");
            instructionSet["Attributes"] = instructionSet["Attributes"] ?? new JArray();
            var id = (++nextId).ToString();
            var actionId = 0;
            var actions = new JArray(((JArray)instructionSet["Instructions"] ?? new JArray()).Select(i => new JObject
            {
                ["Id"] = id + "." + ++actionId, ["ActionState"] = "Initializing", ["Instruction"] = i
            }));
            var job = new JObject
            {
                ["Id"] = id, ["IsActive"] = true, ["IsExecuting"] = false, ["JobState"] = "Initializing", ["UpdateType"] = "Update",
                ["IsForcedStartRequested"] = false, ["IsCancellationRequested"] = false, ["CreationDate"] = DateTime.UtcNow,
                ["Actions"] = actions, ["InstructionSet"] = instructionSet
            };
            jobs.Add(job);
            return job;
        }

        private JObject Patch(JObject job, JObject patch)
        {
            if ((bool?)patch["Execute"] == true && (string)job["JobState"] == "Initializing")
            {
                job["IsExecuting"] = true;
                job["JobState"] = "Downloading";
                foreach (var action in job["Actions"])
                    action["ActionState"] = string.IsNullOrEmpty((string)action["Instruction"]["Package"]?["DownloadUrl"])
                        ? "WaitForMissingPackage" : "Downloading";
            }

            if ((bool?)patch["Cancel"] == true && (bool)job["IsActive"])
            {
                job["IsCancellationRequested"] = true;
                Finish(job, "Cancelled");
            }

            return job;
        }

        private JObject Advance(JObject job)
        {
            var actions = job["Actions"].ToList();
            switch ((string)job["JobState"])
            {
                case "Downloading":
                    if (actions.All(a => (string)a["ActionState"] != "WaitForMissingPackage"))
                    {
                        foreach (var action in actions) action["ActionState"] = "WaitForExecution";
                        job["JobState"] = "DependencyCheck";
                    }
                    break;
                case "DependencyCheck":
                    job["JobState"] = "Executing";
                    foreach (var action in actions) action["ActionState"] = "Executing";
                    break;
                case "Executing":
                    foreach (var action in actions) action["ActionState"] = "Succeeded";
                    Finish(job, "Succeeded");
                    break;
            }

            return job;
        }

        private static void Finish(JObject job, string state)
        {
            job["JobState"] = state;
            job["IsActive"] = false;
            job["IsExecuting"] = false;
            job["CloseDate"] = DateTime.UtcNow;
        }

        private void Upload(HttpListenerContext context, string uploadId, string uploadType)
        {
            if (!uploads.TryGetValue(uploadId, out var data))
            {
                Answer(context, 404, "Unknown upload session.");
                return;
            }

            context.Request.InputStream.CopyTo(data);
            if (uploadType == "complete")
            {
                var packageName = uploadPackages[uploadId];
                UploadedPackages[packageName] = data.ToArray();
                var active = jobs.FirstOrDefault(j => (bool)j["IsActive"]);
                foreach (var action in active?["Actions"] ?? new JArray())
                    if ((string)action["Instruction"]["PackageName"] == packageName && (string)action["ActionState"] == "WaitForMissingPackage")
                        action["ActionState"] = "Downloading";
            }

            Answer(context, 204, string.Empty);
        }

        private static JArray Files(JObject job)
        {
            if ((string)job["JobState"] != "Succeeded") return new JArray();
            return new JArray(job["Actions"].Select(a => new JObject { ["Name"] = "result.log", ["ActionId"] = a["Id"] }));
        }

        private static void ResultFile(HttpListenerContext context, JObject job, string name, string actionId)
        {
            var action = job["Actions"].FirstOrDefault(a => (string)a["Id"] == actionId);
            if (name != "result.log" || action == null || (string)job["JobState"] != "Succeeded")
            {
                Answer(context, 404, "Unknown file.");
                return;
            }

            Answer(context, 200, $"{action["Instruction"]["PackageName"]} {action["Instruction"]["Package"]?["Version"]}: {action["ActionState"]}",
                "application/octet-stream");
        }

        private static JObject Resource(string name) =>
            new JObject { ["Name"] = name, ["Operations"] = new JArray(new JObject { ["Method"] = "GET" }, new JObject { ["Method"] = "POST" }) };

        private static void Json(HttpListenerContext context, JToken body) =>
            Answer(context, 200, body.ToString(Formatting.None), "application/json");

        private static void Answer(HttpListenerContext context, int status, string text, string contentType = "text/plain")
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            if (status != 204) context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
