/*
 * Implements the service by running the external projector through IProjectorStarter, with each
 * public call working inside its own TempDirectory that is deleted afterwards. Each private worker
 * first computes a SHA-1 cache key and copies a cached result to the target path on a hit. On a
 * miss it starts the projector and waits at most four minutes, killing it and throwing
 * TimeoutException on overrun. A nonzero exit code throws ProjectorExecutionFailedException, and
 * otherwise the produced file is stored in the cache. Stream overloads build a temp file and copy
 * it out, and catalog queries parse the produced file.
 */
namespace Landalia.Projector.Service
{
    using System;
    using System.IO;
    using System.Text;

    using Google.Protobuf;

    using Landalia.Projector.Model;
    using Landalia.Projector.Service.Caching;
    using Landalia.Projector.Service.Execution;

    public class ProjectorService : IProjectorService
    {
        private readonly IProjectorStarter projectorStarter;

        private readonly IProjectorCache cache;

        private readonly TimeSpan projectorTimeout;

        public ProjectorService(IProjectorStarter projectorStarter, IProjectorCache cache)
        {
            this.projectorStarter = projectorStarter ?? throw new ArgumentNullException("projectorStarter");
            // A null cache is replaced by DisabledProjectorCache, so every call then runs the
            // projector.
            this.cache = cache ?? new DisabledProjectorCache();
            this.projectorTimeout = TimeSpan.FromMinutes(4);
        }

        public void CreateProject(Cell cellModel, string filePath)
        {
            using (TempDirectory tempDir = new TempDirectory())
            {
                // Here the temp directory holds only the serialized input; the project is written
                // straight to the caller's path.
                this.CreateProject(tempDir, cellModel, filePath);
            }
        }

        public void CreateProject(Cell cellModel, Stream stream)
        {
            using (var tempDir = new TempDirectory())
            {
                // The project is first written to a temp file, then copied into the caller's
                // stream at that stream's current position; the stream is neither rewound nor
                // closed.
                string filePath = Path.Combine(tempDir.Path, "Project.wvs");
                this.CreateProject(tempDir, cellModel, filePath);
                using (var fileStream = new FileStream(filePath, FileMode.Open))
                {
                    fileStream.CopyTo(stream);
                }
            }
        }

        public void CreateExport(Cell cellModel, ExportType exportType, string filePath)
        {
            using (TempDirectory tempDir = new TempDirectory())
            {
                this.CreateExport(tempDir, cellModel, exportType, filePath);
            }
        }

        public void CreateExport(Cell cellModel, ExportType exportType, Stream stream)
        {
            using (TempDirectory tempDir = new TempDirectory())
            {
                // The zip is built inside the temp directory and copied out, as in the stream
                // overload of CreateProject.
                string filePath = Path.Combine(tempDir.Path, "Export.zip");

                this.CreateExport(tempDir, cellModel, exportType, filePath);
                using (var fileStream = new FileStream(filePath, FileMode.Open))
                {
                    fileStream.CopyTo(stream);
                }
            }
        }

        public ControllerInfoList GetControllers()
        {
            using (var tempDir = new TempDirectory())
            {

                string filePath = Path.Combine(tempDir.Path, "Controllers.proto");
                // Each catalog query names its file *.proto, so GetFormat yields PROTO and the
                // binary parser reads the result.
                string format = GetFormat("Controllers.proto");

                this.CreateControllersFile(filePath, format);

                return GetControllerInfoList(filePath, format);
            }
        }

        public MachineInfoList GetMachines()
        {
            using (var tempDir = new TempDirectory())
            {
                string filePath = Path.Combine(tempDir.Path, "Machines.proto");
                string format = GetFormat("Machines.proto");

                // RobotsAndExtKins is the catalog type passed to the projector, and the result is
                // cached under that type name alone.
                CreateMachinesFile(filePath, "RobotsAndExtKins", format);

                return GetMachineInfoList(filePath, format);
            }
        }

        public MachineInfoList GetRobots()
        {
            using (var tempDir = new TempDirectory())
            {
                string filePath = Path.Combine(tempDir.Path, "Robots.proto");
                string format = GetFormat("Robots.proto");

                CreateMachinesFile(filePath, "Robots", format);

                return GetMachineInfoList(filePath, format);
            }
        }

        public MachineInfoList GetExternalKinematics()
        {
            using (var tempDir = new TempDirectory())
            {
                string filePath = Path.Combine(tempDir.Path, "ExternalKinematics.proto");
                string format = GetFormat("ExternalKinematics.proto");

                CreateMachinesFile(filePath, "ExternalKinematics", format);

                return GetMachineInfoList(filePath, format);
            }
        }

        /// <summary>
        /// Writes the cell in protobuf binary form to CellModel.bin; that path becomes the
        /// projector's -input value.
        /// </summary>
        private static string CreateInputFile(TempDirectory tempDir, Cell cellModel)
        {
            string inputFilePath = Path.Combine(tempDir.Path, "CellModel.bin");

            using (FileStream fileStream = new FileStream(inputFilePath, FileMode.Create))
            {
                cellModel.WriteTo(fileStream);
            }

            return inputFilePath;
        }

        /// <summary>
        /// Joins the parts with ';' and returns the lowercase hex SHA-1 of their UTF-8 bytes; for
        /// example, ("CreateMachinesFile", "Robots") hashes the text CreateMachinesFile;Robots.
        /// </summary>
        private static string CreateCacheKey(params string[] key)
        {
            return Encoding.UTF8.GetBytes(string.Join(";", key)).GetSha1();
        }

        private void CreateProject(TempDirectory tempDir, Cell cellModel, string filePath)
        {
            // The key covers the whole serialized cell, so any change to the model misses the
            // cache.
            string cacheKey = CreateCacheKey("CreateProject", cellModel.ToByteString().ToBase64());
            if (TryCopyFromCache(filePath, cacheKey))
            {
                return;
            }

            string inputFilePath = CreateInputFile(tempDir, cellModel);

            using (var projectProcess = this.projectorStarter.StartCreateProject(inputFilePath, filePath))
            {
                // The process is killed before the throw, and the using block then disposes it.
                if (!projectProcess.WaitForExit(this.projectorTimeout))
                {
                    projectProcess.Kill();
                    throw new TimeoutException($"Timeout for project creation. Project was not created in {this.projectorTimeout}.");
                }

                // ExitCode is read only after WaitForExit returned true, so the process has
                // exited; GetError parses its standard error.
                if (projectProcess.ExitCode != 0)
                {
                    throw new ProjectorExecutionFailedException(
                        $"Project export failed with exit code {projectProcess.ExitCode}.",
                        projectProcess.ExitCode,
                        projectProcess.GetError());
                }
            }

            // AddToCache reopens filePath, so the projector must have written it; a missing file
            // throws FileNotFoundException.
            AddToCache(filePath, cacheKey);
        }

        private void CreateExport(TempDirectory tempDir, Cell cellModel, ExportType exportType, string filePath)
        {
            // Uses the same prefix as CreateProject, but the third part, the enum member name,
            // keeps export keys apart from project keys and from each other.
            string cacheKey = CreateCacheKey("CreateProject", cellModel.ToByteString().ToBase64(), exportType.ToString());
            if (TryCopyFromCache(filePath, cacheKey))
            {
                return;
            }

            string inputFilePath = CreateInputFile(tempDir, cellModel);

            // The projector writes its export files into this subdirectory, which is then zipped
            // to filePath.
            string exportDirectory = Path.Combine(tempDir.Path, "Export");
            Directory.CreateDirectory(exportDirectory);

            using (var projectProcess = this.projectorStarter.StartCreateProject(inputFilePath, exportDirectory, exportType.ToString()))
            {
                if (!projectProcess.WaitForExit(this.projectorTimeout))
                {
                    projectProcess.Kill();
                    throw new TimeoutException($"Timeout for project export. Export was not created in {this.projectorTimeout}.");
                }

                if (projectProcess.ExitCode != 0)
                {
                    throw new ProjectorExecutionFailedException(
                        $"Project export failed with exit code {projectProcess.ExitCode}.",
                        projectProcess.ExitCode,
                        projectProcess.GetError());
                }

                // CreateFromDirectory throws if filePath already exists; the zip entries are
                // stored relative to the export directory.
                System.IO.Compression.ZipFile.CreateFromDirectory(exportDirectory, filePath);
            }

            AddToCache(filePath, cacheKey);
        }

        private void CreateMachinesFile(string filePath, string exportType, string format)
        {
            // The key depends only on the catalog type, not on the format, so one cached file
            // answers every later call for that type.
            string cacheKey = CreateCacheKey("CreateMachinesFile", exportType);
            if (TryCopyFromCache(filePath, cacheKey))
            {
                return;
            }

            using (var projectProcess = this.projectorStarter.StartExportCatalog(exportType, filePath, format))
            {
                if (!projectProcess.WaitForExit(this.projectorTimeout))
                {
                    projectProcess.Kill();
                    throw new TimeoutException(
                        $"Timeout for machines query. Query not completted in {this.projectorTimeout}.");
                }

                if (projectProcess.ExitCode != 0)
                {
                    throw new ProjectorExecutionFailedException(
                    $"Project export failed with exit code {projectProcess.ExitCode}.",
                    projectProcess.ExitCode,
                    projectProcess.GetError());
                }
            }

            AddToCache(filePath, cacheKey);
        }

        private void CreateControllersFile(string filePath, string format)
        {
            // A constant key, so one cached controllers file answers every later call.
            string cacheKey = CreateCacheKey("CreateControllersFile");
            if (TryCopyFromCache(filePath, cacheKey))
            {
                return;
            }

            using (var projectProcess = this.projectorStarter.StartExportCatalog("Controllers", filePath, format))
            {
                if (!projectProcess.WaitForExit(this.projectorTimeout))
                {
                    projectProcess.Kill();
                    throw new TimeoutException(
                        $"Timeout for controllers query. Query not completted in {this.projectorTimeout}.");
                }

                if (projectProcess.ExitCode != 0)
                {
                    throw new ProjectorExecutionFailedException(
                    $"Project export failed with exit code {projectProcess.ExitCode}.",
                    projectProcess.ExitCode,
                    projectProcess.GetError());
                }
            }

            AddToCache(filePath, cacheKey);
        }

        /// <summary>
        /// FileMode.CreateNew makes a cache hit throw IOException when filePath already exists,
        /// instead of overwriting it.
        /// </summary>
        private bool TryCopyFromCache(string filePath, string cacheKey)
        {
            if (!this.cache.Contains(cacheKey))
            {
                return false;
            }

            using (var cachedFile = cache.Open(cacheKey))
            using (var fileStream = new FileStream(filePath, FileMode.CreateNew))
            {
                cachedFile.CopyTo(fileStream);
            }

            return true;
        }

        /// <summary>
        /// Stores the produced file under the key; the file stream is closed after the cache has
        /// read it.
        /// </summary>
        private void AddToCache(string filePath, string cacheKey)
        {
            using (var fileStream = new FileStream(filePath, FileMode.Open))
            {
                this.cache.Add(cacheKey, fileStream);
            }
        }

        /// <summary>
        /// Picks PROTO when the extension ends in proto, ignoring case, as for Robots.proto; any
        /// other name, including one without an extension, gives JSON.
        /// </summary>
        private static string GetFormat(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            if (!string.IsNullOrWhiteSpace(extension) && extension.EndsWith("proto", StringComparison.InvariantCultureIgnoreCase))
            {
                return "PROTO";
            }

            return "JSON";
        }

        private static ControllerInfoList GetControllerInfoList(string filePath, string format)
        {
            // The JSON branch reads text; any other format value reads the raw bytes as binary
            // protobuf.
            return string.Equals(format, "json", StringComparison.InvariantCultureIgnoreCase) ?
                    ControllerInfoList.Parser.ParseJson(File.ReadAllText(filePath)) :
                    ControllerInfoList.Parser.ParseFrom(File.ReadAllBytes(filePath));
        }

        private static MachineInfoList GetMachineInfoList(string filePath, string format)
        {
            // Leading dots are trimmed, so .json also selects the JSON parser here.
            return string.Equals(format.TrimStart('.'), "json", StringComparison.InvariantCultureIgnoreCase) ?
                    MachineInfoList.Parser.ParseJson(File.ReadAllText(filePath)) :
                    MachineInfoList.Parser.ParseFrom(File.ReadAllBytes(filePath));
        }
    }
}
