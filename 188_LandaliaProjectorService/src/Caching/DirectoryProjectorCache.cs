/*
 * Stores cache entries as files in a subdirectory of the root directory, named by a checksum over
 * dependency files: this assembly and the default projector search paths. Changing any of those
 * files gives a new subdirectory. The first call to Contains, Open or Add starts a background task
 * that deletes every other subdirectory of the root. Keys become file names once invalid
 * characters are replaced, and writes through Add are serialized by one lock per instance.
 */
namespace Landalia.Projector.Service.Caching
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using Landalia.Logging;
    using Landalia.Projector.Service.Execution;

    public class DirectoryProjectorCache : IProjectorCache
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<DirectoryProjectorCache>();

        private readonly string cacheRootDirectory;

        /// <summary>
        /// Hex SHA-1 over the dependency checksums; it names the only subdirectory CleanUp keeps.
        /// </summary>
        private readonly string dependenciesChecksum;

        private readonly HashSet<char> invalidFileNameChars;

        private readonly object writingLock;

        private readonly string cacheDirectory;

        /// <summary>
        /// Set by the first public call so that CleanUp is started at most once per instance on a
        /// single thread.
        /// </summary>
        private bool cleanUpStarted;

        public DirectoryProjectorCache()
            : this(Path.Combine(ProjectorServiceExtensions.ProgramDataDirectory, "Cache"), GetDefaultDependencyFiles())
        {
        }

        public DirectoryProjectorCache(string cacheRootDirectory)
            : this(cacheRootDirectory, GetDefaultDependencyFiles())
        {
        }

        public DirectoryProjectorCache(string cacheRootDirectory, IEnumerable<string> dependencyChecksumFiles)
        {
            this.cacheRootDirectory = cacheRootDirectory;
            this.cleanUpStarted = false;
            // Must be filled before the checksum line below, because CalculateDependenciesChecksum
            // calls ReplaceInvalidFileNameChars, which reads this set.
            this.invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());
            this.dependenciesChecksum = this.CalculateDependenciesChecksum(dependencyChecksumFiles);
            this.cacheDirectory = Path.Combine(cacheRootDirectory, this.dependenciesChecksum);
            this.writingLock = new object();
        }

        public bool Contains(string cacheKey)
        {
            this.CheckForCleanup();

            string filePath = this.GetCacheFilePath(cacheKey);
            return File.Exists(filePath);
        }

        public Stream Open(string cacheKey)
        {
            this.CheckForCleanup();

            // FileMode.Open throws FileNotFoundException when the key is absent, so callers check
            // Contains first.
            return new FileStream(this.GetCacheFilePath(cacheKey), FileMode.Open, FileAccess.Read);
        }

        public void Add(string cacheKey, Stream file)
        {
            this.CheckForCleanup();

            lock (this.writingLock)
            {
                // The directory is created on demand, since nothing creates it when the cache is
                // constructed.
                Directory.CreateDirectory(this.cacheDirectory);
                // FileMode.Create replaces an existing entry with the same key; the source is
                // copied from its current position.
                using (var fileStream = new FileStream(this.GetCacheFilePath(cacheKey), FileMode.Create))
                {
                    file.CopyTo(fileStream);
                }
            }
        }

        /// <summary>
        /// Relative search paths are resolved later against the assembly directory; the assembly
        /// location is already rooted.
        /// </summary>
        private static IEnumerable<string> GetDefaultDependencyFiles()
        {
            yield return typeof(DirectoryProjectorCache).Assembly.Location;

            foreach (string searchPath in ProjectorStarter.DefaultSearchPaths)
            {
                yield return searchPath;
            }
        }

        private string GetCacheFilePath(string cacheKey)
        {
            return Path.Combine(this.cacheDirectory, this.ReplaceInvalidFileNameChars(cacheKey));
        }

        private string CalculateDependenciesChecksum(IEnumerable<string> dependencyChecksumFiles)
        {
            var checksumBuilder = new StringBuilder();

            if (dependencyChecksumFiles != null)
            {
                foreach (string file in dependencyChecksumFiles)
                {
                    // Missing files are skipped, so the checksum covers only the files present; if
                    // none exist a warning is logged but a checksum is still returned.
                    string path = ProjectorServiceExtensions.GetPath(ProjectorServiceExtensions.AssemblyDirectory, file);
                    if (File.Exists(path))
                    {
                        Logger.Debug("{0} is used as a cache dependency.", path);

                        using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            checksumBuilder.AppendLine(fileStream.GetSha1());
                        }
                    }
                }
            }

            if (checksumBuilder.Length == 0)
            {
                Logger.Warn("No cache dependency checksum defined.");
            }

            // Each file's hex SHA-1 forms one line, and the joined lines are hashed again into a
            // single 40-character hex name.
            return this.ReplaceInvalidFileNameChars(Encoding.UTF8.GetBytes(checksumBuilder.ToString()).GetSha1());
        }

        /// <summary>
        /// Maps each character that is invalid in a file name to '_'. For example, where ':' is
        /// invalid, the key "a:b" becomes "a_b".
        /// </summary>
        private string ReplaceInvalidFileNameChars(string cacheKey)
        {
            var resultBuilder = new StringBuilder(cacheKey.Length);

            foreach (char character in cacheKey)
            {
                resultBuilder.Append(this.invalidFileNameChars.Contains(character) ? '_' : character);
            }

            return resultBuilder.ToString();
        }

        private void CheckForCleanup()
        {
            if (this.cleanUpStarted)
            {
                return;
            }

            this.cleanUpStarted = true;
            Task.Factory.StartNew(this.CleanUp);
        }

        /// <summary>
        /// Recursively deletes each subdirectory of the root whose name differs from the current
        /// checksum; any exception ends the pass silently and leaves the remaining directories.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                if (!Directory.Exists(this.cacheRootDirectory))
                {
                    return;
                }

                var cacheDirectories = new DirectoryInfo(this.cacheRootDirectory).GetDirectories();
                foreach (var directory in cacheDirectories.ToArray())
                {
                    if (!directory.Name.Equals(this.dependenciesChecksum))
                    {
                        directory.Delete(true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
