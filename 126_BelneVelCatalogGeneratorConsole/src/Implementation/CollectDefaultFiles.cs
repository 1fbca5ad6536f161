/*
 * Collects the configured default files from every release of each file repository and works out
 * which files changed from one release to the next. It packs only those changed files into one zip
 * archive per repository. Run drives the flow for each repository: GetFiles lists the files of
 * each release, CalculateChecksums hashes them in parallel on the thread pool, and GetChangedFiles
 * compares consecutive releases. DeployFiles then copies the changed files into a temporary
 * per-version tree, which is zipped and then deleted. The archives stay in the folder stored in
 * the parameter's ZipArchiveDirectory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using JetBrains.Annotations;
using BelneVel.CatalogGeneratorConsole.Configuration.Controller;
using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using File = System.IO.File;

namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    /// <summary>
    /// Build action to collect all default files based on the configuration.
    /// </summary>
    public class CollectDefaultFiles : IBuildAction
    {
        #region Fields
		// ReSharper disable once InconsistentNaming
		private readonly IFileSystemAccess fileSystem;

        private ITraceLogger traceLogger;
	    #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileSystem">Access to the file system</param>
        public CollectDefaultFiles([NotNull] IFileSystemAccess fileSystem)
        {
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            this.fileSystem = fileSystem;
        }
        #endregion Constructor

        #region Implementation of IBuildAction

        /// <summary>
        /// Gets a reference to the current parameters
        /// </summary>
        public ActionParameter Parameter { get; internal set; }

        /// <summary>
        /// Determines all default files of the available releases and packs the changed files
        /// of each file repository into an archive.
        /// </summary>
        public void Run()
        {
            // Run needs a DefaultFileProviderActionPrameter with a source directory; any other
            // parameter type, or a missing source, throws before anything is created.
            var parameters = Parameter as DefaultFileProviderActionPrameter;
            if (parameters == null || string.IsNullOrEmpty(parameters.SourceDirectory))
                throw new ArgumentException("Parameter not set or invalid");

            // Each run gets a fresh folder under the temporary folder, named by the first 10 hex
            // digits of a new GUID, so archives from separate runs do not collide; this replaces
            // whatever ZipArchiveDirectory held before.
            parameters.ZipArchiveDirectory = Path.Combine(
                    fileSystem.GetTemporaryFolder(),
                    Guid.NewGuid().ToString("N").Substring(0, 10));
            fileSystem.CreateDirectory(parameters.ZipArchiveDirectory);

            var allReleases = new List<Release>();

            var config = ControllerGenerator.LoadConfiguration(fileSystem, Parameter.SourceDirectory);
            // allReleases is declared outside this loop and cleared for each repository, so
            // releases of one repository are not mixed with those of the next.
            foreach (var repostitory in config.DefaultFiles.FileRepositories)
            {
                using (TraceLogger.CreateBracket(TraceEventType.Information, $"Collect files for '{repostitory.Name}'", true))
                {
                    allReleases.Clear();
                    foreach (var sourceParent in repostitory.SourceDirectories)
                    {
                        Dictionary<Version, string> availableReleases;
                        using (TraceLogger.CreateBracket(TraceEventType.Information, $"Parsing releases in {sourceParent.Path}", true))
                        {
                            // Each entry maps a parsed version to the release folder it was found
                            // in; both are copied into a Release below.
                            availableReleases = ControllerGenerator.GetAvailableVersions(fileSystem, TraceLogger, sourceParent.Path);
                        }

                        // The same flat-file list and directory filters are applied to every
                        // release folder of every source directory.
                        var flatFilesFilter = config.DefaultFiles.Files.Select(f => f.Path).ToList();
                        var directoryFilter = config.DefaultFiles.Directories;
                        using (TraceLogger.CreateBracket(TraceEventType.Information,
                            $"Determining files for releases ({flatFilesFilter.Count} flat files {directoryFilter.Count} directories)", true))
                        {
                            foreach (var sourceVersion in availableReleases)
                            {
                                var release = new Release
                                {
                                    Path = sourceVersion.Value,
                                    Version = sourceVersion.Key,
                                    Files = GetFiles(sourceVersion.Value, flatFilesFilter, directoryFilter).ToList()
                                };
                                allReleases.Add(release);
                            }
                        }
                    }

                    // Sort uses Release's own ordering; since GetChangedFiles compares each
                    // release only with the one before it in the list, this order decides which
                    // files count as changed.
                    allReleases.Sort();
                    using (TraceLogger.CreateBracket(TraceEventType.Information,
                        $"Calculate file checksums to detect changes", false))
                    {
                        // Checksums are written onto the ReleaseFile objects themselves, so the
                        // lists inside allReleases carry them into the comparison that follows.
                        CalculateChecksums(allReleases.SelectMany(r => r.Files));
                    }
                    IList<Release> changedReleases;
                    using (TraceLogger.CreateBracket(TraceEventType.Information, $"Compare files", false))
                    {
                        changedReleases = GetChangedFiles(allReleases);
                    }


                    // Changed files end up under this folder as <version>\<relative path>, and
                    // this folder is what gets added to the archive.
                    var tmpDeployDirectory = Path.Combine(parameters.ZipArchiveDirectory, repostitory.Name);
                    using (TraceLogger.CreateBracket(TraceEventType.Information, $"Deploy files to {tmpDeployDirectory}", false))
                    {
                        DeployFiles(changedReleases, fileSystem, tmpDeployDirectory);
                    }

                    var tmpArchiveName = Path.Combine(parameters.ZipArchiveDirectory, repostitory.Archive);
                    using (TraceLogger.CreateBracket(TraceEventType.Information,
                        $"Compress deployed files and create archive {tmpArchiveName}", false))
                    {
                        using (var archive = new ZipFile(tmpArchiveName))
                        {
                            archive.AddDirectory(tmpDeployDirectory);
                            archive.Save();
                        }
                    }

                    using (TraceLogger.CreateBracket(TraceEventType.Information,
                        $"Clean up temporary created files and directories", false))
                    {
                        // Only the deployed copies are removed; the archive file stays in
                        // ZipArchiveDirectory.
                        fileSystem.DeleteDirectoryFailSafe(tmpDeployDirectory, true);
                    }
                }
            }
        }

        #endregion Implementation of IBuildAction

        public ITraceLogger TraceLogger
        {
            // The logger is created on first use and then reused.
            get { return traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType())); }
        }

        internal static void DeployFiles([NotNull] IList<Release> changedFiles, [NotNull] IFileSystemAccess fileSystem, [NotNull] string deployTarget)
        {
            if (changedFiles == null)
                throw new ArgumentNullException("changedFiles");
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            if (string.IsNullOrEmpty(deployTarget))
                throw new ArgumentNullException("deployTarget");

            foreach (var release in changedFiles)
            {
                var releaseDeployTarget = Path.Combine(deployTarget, release.Version.ToString());
                if (release.Files.Any())
                {
                    if (!fileSystem.DirectoryExists(releaseDeployTarget))
                    {
                        fileSystem.CreateDirectory(releaseDeployTarget);
                    }

                    foreach (var file in release.Files)
                    {
                        var path = Path.Combine(releaseDeployTarget, file.RelativePath);
                        fileSystem.Copy(file.Path, path);
                    }
                }
            }
        }

        internal static IList<Release> GetChangedFiles([NotNull] List<Release> releases)
        {
            if (releases == null)
                throw new ArgumentNullException("releases");

            List<Release> versionDifferences = new List<Release>();

            // Starting from a fresh Release means the first release has nothing to match against,
            // so all of its files are reported.
            Release lastRelease = new Release();
            foreach (var release in releases)
            {
                var diffRelease = new Release { Version = release.Version, Path = release.Path };
                foreach (var file in release.Files)
                {
                    // Files are matched by relative path with an ordinal, case-sensitive
                    // comparison; a file is kept when the previous release has no such path or its
                    // checksum differs. Files that disappear in a release are not recorded.
                    var existingFile = lastRelease.Files.FirstOrDefault(f => string.Equals(f.RelativePath, file.RelativePath));
                    if (existingFile == null)
                    {
                        diffRelease.Files.Add(file);
                        continue;
                    }

                    if (existingFile.Checksum != file.Checksum)
                    {
                        diffRelease.Files.Add(file);
                    }
                }

                // A release is added even when none of its files changed, and the next comparison
                // is made against this full release, not against its diff.
                versionDifferences.Add(diffRelease);
                lastRelease = release;
            }

            return versionDifferences;
        }

        internal static bool TryParseVersion(string version, string build, out Version result)
        {
            result = null;
            if (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(build)) return false;
            var reg = new Regex(@"^v?\d+\.\d+\.\d+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (!reg.IsMatch(version)) return false;

            var buildNumber = 0;
            if (!int.TryParse(build, out buildNumber)) return false;

            var parseString = string.Format("{0}.{1}", version.TrimStart('V', 'v'), build);
            result = new Version(parseString);
            return true;
        }

        /// <summary>
        /// Flat files are collected first, then files found under the configured directories; a
        /// file already listed by absolute path is skipped, so a file matched by both keeps its
        /// flat-file relative path.
        /// </summary>
        internal IList<ReleaseFile> GetFiles([NotNull] string releasePath, [NotNull] List<string> filesToCollect, [NotNull] List<Configuration.Controller.Directory> directoriesToCollect)
        {
            if (releasePath == null)
                throw new ArgumentNullException("releasePath");
            if (filesToCollect == null)
                throw new ArgumentNullException("filesToCollect");
            if (directoriesToCollect == null)
                throw new ArgumentNullException("directoriesToCollect");
            List<ReleaseFile> result = new List<ReleaseFile>();

            foreach (var relFilePath in filesToCollect)
            {
                var absolutePath = Path.Combine(releasePath, relFilePath);
                if (fileSystem.FileExists(absolutePath))
                {
                    if (result.Any(r => string.Equals(r.Path, absolutePath)))
                        continue;
                    ReleaseFile file = new ReleaseFile { Path = absolutePath, RelativePath = relFilePath };
                    result.Add(file);
                }
            }

            foreach (var dir in directoriesToCollect)
            {
                var absolutePath = Path.Combine(releasePath, dir.Path);
                if (!fileSystem.DirectoryExists(absolutePath)) continue;

                // Recursive directory entries are searched in all subfolders, the others only at
                // their top level.
                var files = fileSystem.GetFiles(absolutePath, "*", dir.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    if (!fileSystem.FileExists(file))
                        continue;
                    if (result.Any(r => string.Equals(r.Path, file)))
                        continue;
                    // The relative path removes the release folder prefix and any leading
                    // separators: for release folder R, the file R\cfg\a.xml gives cfg\a.xml.
                    ReleaseFile releaseFile = new ReleaseFile
                                                  {
                                                      Path = file,
                                                      RelativePath = file.Replace(releasePath, String.Empty).Trim('\\', Path.DirectorySeparatorChar)
                                                  };
                    result.Add(releaseFile);
                }
            }

            return result;
        }

        /// <summary>
        /// Hashes the whole stream and renders each byte as two lowercase hex digits, so a 16-byte
        /// MD5 digest becomes a 32-character string.
        /// </summary>
        private static string CalculateChecksum(HashAlgorithm hasher, IFileSystemAccess fileSystem, string path)
        {
            using (var stream = fileSystem.OpenFile(path, FileAccess.Read))
            {
                var hash = hasher.ComputeHash(stream);
                var sb = new StringBuilder();
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Deals items round-robin into at most parts groups by index modulo parts; 100 items into
        /// 42 parts give 16 groups of three and 26 of two, and fewer items than parts give one
        /// group per item.
        /// </summary>
        private static IEnumerable<IEnumerable<T>> SplitList<T>(IEnumerable<T> list, int parts)
        {
            var i = 0;
            return list.GroupBy(item => i++ % parts).Select(part => part.AsEnumerable());
        }

        private void CalculateChecksums(IEnumerable<ReleaseFile> files)
        {
            // Using 42 groups keeps the handle count under the 64 that WaitHandle.WaitAll accepts;
            // each group is hashed one file after another by a single thread-pool work item.
            var parts = SplitList(files, 42).ToList();
            var resetEvents = new ManualResetEvent[parts.Count];
            Exception error = null;
            for (int i = 0; i < parts.Count; i++)
            {
                var currentHandle = new ManualResetEvent(false);
                resetEvents[i] = currentHandle;
                var subset = parts[i];
                // Each work item signals its own event in finally, so WaitAll returns even when
                // hashing fails; a failure is stored in the shared error variable, and if several
                // work items fail, the last assignment wins.
                ThreadPool.QueueUserWorkItem(f =>
                {
                    try
                    {
                        foreach (var file in ((IEnumerable<ReleaseFile>)f))
                        {
                            file.Checksum = CalculateChecksum(MD5.Create(), fileSystem, file.Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        currentHandle.Set();
                    }
                }, subset);
            }

            // An empty file list yields no groups, and WaitAll rejects an empty handle array, so
            // the wait is skipped in that case.
            if (resetEvents.Length > 0)
                WaitHandle.WaitAll(resetEvents);
            // Any worker error surfaces here, wrapped, only after all workers have finished;
            // checksums set before the failure stay on their files.
            if (error != null)
                throw new InvalidOperationException("Checksum calculation failed", error);
        }
    }
}
