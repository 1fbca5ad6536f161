/*
 * Loads an update instruction set and serves its install packages from a local HTTP file server
 * started for the session. Initialize resolves the instruction file and asks the provider for the
 * instruction set and a package file provider. StartFileServer then registers each install
 * package's file and rewrites that package's download URL to the served URL. A static counter
 * shared by all sessions in the process gives each live server a distinct name: it is raised
 * whenever a name is computed and lowered when a session that owns a server is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.FileServer;
using BelneVel.Update.ClientUtils.FileLoading;
using BelneVel.Update.ClientUtils.FileLoading.Packages;
using BelneVel.Update.Core;
using Environment = System.Environment;
using Path = System.IO.Path;

namespace BelneVel.Update.ClientUtils
{
    public class FileServerSession : IFileServerSession
    {
        private bool disposed;

        public FileServerSession()
            : this(new UpdateInstructionSetProvider())
        {
        }

        public FileServerSession([NotNull] IUpdateInstructionSetProvider instructionDataLoader)
        {
            if (instructionDataLoader == null)
            {
                throw new ArgumentNullException(nameof(instructionDataLoader));
            }

            this.InstructionDataLoader = instructionDataLoader;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public IFileServer FileServer { get; protected set; }

        public string InstructionFile { get; set; }
        
        public IUpdateInstructionSet InstructionSet { get; protected set; }
        
        protected IUpdateInstructionSetProvider InstructionDataLoader { get; }

        public virtual void Initialize([NotNull] string instructionFile)
        {
            if (instructionFile == null)
            {
                throw new ArgumentNullException(nameof(instructionFile));
            }

            this.InstructionFile = Path.GetFullPath(instructionFile);
            this.InstructionSet = this.InstructionDataLoader.LoadInstructionSet(instructionFile, out IPackageFileProvider packageProvider);
            // The server must start after the set is loaded, because StartFileServer rewrites the
            // download URLs inside this same instruction set.
            this.FileServer = this.StartFileServer(this.InstructionSet, packageProvider);
        }

        [NotNull]
        protected virtual string ComputeServerName()
        {
            string name = Process.GetCurrentProcess().ProcessName;
            // The process id is added only when more than one process of this name is running, so
            // a single instance keeps the bare name.
            int instanceCount = Process.GetProcesses().Count(p =>
                string.Equals(p.ProcessName, name, StringComparison.InvariantCultureIgnoreCase));
            string instanceId = instanceCount == 1 ? string.Empty : Process.GetCurrentProcess().Id.ToString();

            string sessionIdString = instanceId;
            Interlocked.Increment(ref FileServerSession.sessionId);
            long sessionId = Interlocked.Read(ref FileServerSession.sessionId);
            if (sessionId > 0)
            {
                sessionIdString = $"{instanceId}-{sessionId}";
            }

            return $"http://{Environment.MachineName}/{name}{sessionIdString}";
        }
        
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.FileServer != null)
                    {
                        this.FileServer.Dispose();
                        // The counter is lowered only for sessions that own a server, so the next
                        // session computed reuses the suffix just given up.
                        Interlocked.Decrement(ref FileServerSession.sessionId);
                    }
                }
            }

            this.disposed = true;
        }

        protected IFileServer StartFileServer([NotNull] IUpdateInstructionSet instructionSet, [NotNull] IPackageFileProvider packageFileProvider)
        {
            string name = this.ComputeServerName();
            Logger.Debug("Starting file server " + name);

            // Keyed by the original download URL, ignoring case, so instructions that point at the
            // same package file share one registration and one served URL.
            Dictionary<string, string> urlMap = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            SimpleFileServer server = new SimpleFileServer(name);
            foreach (IUpdateInstruction instruction in instructionSet.Instructions)
            {
                if (instruction.DesiredAction != InstallationAction.Install)
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(instruction.Package?.DownloadUrl))
                {
                    continue;
                }

                // Instructions for which the provider yields no file keep their original download
                // URL.
                IDownloadFile file = packageFileProvider.GetPackageFile(instruction.Package.DownloadUrl).File;
                if (file == null)
                {
                    continue;
                }

                string url;
                if (urlMap.TryGetValue(instruction.Package.DownloadUrl, out url))
                {
                    ((UpdatePackage)instruction.Package).DownloadUrl = url;
                }
                else
                {
                    url = server.RegisterFile(null, file);
                    Logger.Debug("Added download file " + url + " to file server");
                    // The entry is added before the package's URL is overwritten on the next line,
                    // so the map key is the original URL.
                    urlMap.Add(instruction.Package.DownloadUrl, url);
                    ((UpdatePackage)instruction.Package).DownloadUrl = url;
                }
            }
            // The server starts only after every file has been registered.
            server.Start();
            Logger.Debug(name + " started successfully");
            return server;
        }

        protected static readonly ILogger Logger = LoggerFactory.GetLogger<FileServerSession>();
        private static long sessionId = -1;
    }
}
