namespace BelneVel.CatalogGeneratorConsole.Implementation.KinematicInformationProviders
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using BelneVel.CatalogGeneratorConsole.Interfaces;
    using BelneVel.CoreUtil;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Compression.Zip;

    using Path = System.IO.Path;

    /// <summary>
    /// Represents the kinematic information provider for the embedded catalog
    /// </summary>
    internal class EmbeddedKinematicInformationProvider : IProductInformationProvider, IDisposable
    {
        /// <summary>
        /// Indicates whether this instance has already been disposed or not.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Indicates whether this instance is initialized or not.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Directory of the local external kinematic images
        /// </summary>
        private string localExternalKinematicImages;

        /// <summary>
        /// Direcorty of the local robot images
        /// </summary>
        private string localRobotImages;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedKinematicInformationProvider" /> class.
        /// </summary>
        /// <param name="dataSourceDirectory">The data source directory.</param>
        public EmbeddedKinematicInformationProvider(string dataSourceDirectory)
        {
            // All four paths are only built here; nothing is read until the first lookup, and
            // files that do not exist are skipped then.
            this.RobotDataSource = new FileInfo(Path.Combine(dataSourceDirectory, Constants.KnownRobotsFile));
            this.ExternalKinematicDataSource = new FileInfo(Path.Combine(dataSourceDirectory, Constants.KnownExtKinFile));
            this.RobotImages = new FileInfo(Path.Combine(dataSourceDirectory, Constants.RobotsImagesFile));
            this.ExternalKinematicImages = new FileInfo(Path.Combine(dataSourceDirectory, Constants.ExtKinImagesFile));
            this.Kinematics = new Dictionary<string, KinematicInformation>();

            // These names use title case, while the external provider uses "Small robots",
            // "Heavy-duty" and so on; the two lists are spelled differently.
            this.DefaultDirectories = new List<string>
                                      {
                                          "Small Robots",
                                          "Low Payload",
                                          "Medium Payload",
                                          "High Payload",
                                          "Heavy Duty"
                                      };
        }

        /// <summary>
        /// Gets the list of default directories where models can be placed if CreateSubDirectoryPerCategory is disabled.
        /// </summary>
        /// <value>
        /// The default directories.
        /// </value>
        public IList<string> DefaultDirectories { get; }

        /// <summary>
        /// Gets the FileInfo for the external kinematic data source.
        /// </summary>
        /// <value>
        /// The external kinematic data source.
        /// </value>
        public FileInfo ExternalKinematicDataSource { get; }

        /// <summary>
        /// Gets the FileInfo for the robot data source archive.
        /// </summary>
        /// <value>
        /// The robot data source.
        /// </value>
        public FileInfo RobotDataSource { get; }

        /// <summary>
        /// Gets or sets the FileInfo for the image source archive.
        /// </summary>
        /// <value>
        /// The image source.
        /// </value>
        public FileInfo ImageSource { get; set; }

        /// <summary>
        /// Gets the FileInfo for the external kinematic images archive.
        /// </summary>
        /// <value>
        /// The external kinematic images.
        /// </value>
        public FileInfo ExternalKinematicImages { get; }

        /// <summary>
        /// Gets the FileInfo for the robot images archive.
        /// </summary>
        /// <value>
        /// The robot images.
        /// </value>
        public FileInfo RobotImages { get; }

        /// <summary>
        /// Gets the kinematics.
        /// </summary>
        /// <value>
        /// The kinematics.
        /// </value>
        internal Dictionary<string, KinematicInformation> Kinematics { get; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the kinematic information of the provided robot trafo name
        /// </summary>
        /// <param name="identifier">Robot identifier</param>
        /// <returns>
        /// The <see cref="KinematicInformation" />
        /// </returns>
        public KinematicInformation GetKinematicInformation(string identifier)
        {
            // The data files are loaded lazily on the first lookup and only once per instance.
            this.Initialize();

            KinematicInformation kinematicInformation;
            // Keys are stored upper-cased with the invariant culture, so the lookup is
            // case-insensitive. An identifier of null throws here, because it is dereferenced
            // without a check.
            if (!this.Kinematics.TryGetValue(identifier.ToUpperInvariant(), out kinematicInformation))
            {
                return null;
            }

            return kinematicInformation;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
        ///     resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The temporary image folders are deleted only when they were actually
                    // recorded for this instance.
                    if (!string.IsNullOrWhiteSpace(this.localRobotImages))
                    {
                        // The deletion is recursive and is meant not to throw, so Dispose
                        // completes even if a folder is locked.
                        DirectoryExtended.DeleteFailSafe(this.localRobotImages, true);
                    }

                    if (!string.IsNullOrWhiteSpace(this.localExternalKinematicImages))
                    {
                        DirectoryExtended.DeleteFailSafe(this.localExternalKinematicImages, true);
                    }

                    this.Kinematics.Clear();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Extracts an archive.
        /// </summary>
        /// <param name="archivePath">the path to the archive file</param>
        /// <returns>
        /// The <see cref="string" />
        /// </returns>
        private static string ExtractArchive(string archivePath)
        {
            LogHelper.WriteInfo("Image file {0} found", 153, archivePath);

            // Each archive gets its own folder under the temp path, named from the first 10 hex
            // characters of a new Guid, so parallel extractions do not collide.
            string extractDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").Substring(0, 10));
            using (var filePath = new ZipFile(archivePath))
            {
                filePath.ExtractAll(extractDirectory);
            }

            return extractDirectory;
        }

        /// <summary>
        /// Gets the name of the machine.
        /// </summary>
        /// <param name="trafoName">Name of the trafo.</param>
        /// <param name="materialName">Name of the material.</param>
        /// <returns>The name for the machine.</returns>
        private static string GetMachineName(string trafoName, string materialName)
        {
            // The material name is preferred and the trafo name is the fallback. Slashes and
            // backslashes become underscores so the result can serve as a single file name, e.g.
            // "KR 6/2" -> "KR 6_2".
            return (!string.IsNullOrWhiteSpace(materialName) ? materialName : trafoName).Replace('/', '_').Replace('\\', '_');
        }

        /// <summary>
        /// Initializes the provider with the provided data sources files.
        /// </summary>
        private void Initialize()
        {
            if (this.isInitialized)
            {
                return;
            }

            // A missing robot file is skipped without an error, which leaves only external
            // kinematics in the table.
            if (this.RobotDataSource.Exists)
            {
                using (Stream stream = File.OpenRead(this.RobotDataSource.FullName))
                {
                    foreach (KinematicInformation kinematicInformation in this.InitializeRobots(stream))
                    {
                        if (kinematicInformation == null)
                        {
                            continue;
                        }

                        // When a trafo name appears more than once, the later entry replaces the
                        // earlier one.
                        this.Kinematics[kinematicInformation.TrafoName.ToUpperInvariant()] = kinematicInformation;
                    }
                }
            }

            // External kinematics are loaded after robots, so an external entry overwrites a robot
            // that has the same upper-cased trafo name.
            if (this.ExternalKinematicDataSource.Exists)
            {
                using (Stream stream = File.OpenRead(this.ExternalKinematicDataSource.FullName))
                {
                    foreach (KinematicInformation kinematicInformation in this.InitializeExternalKinematics(stream))
                    {
                        if (kinematicInformation == null)
                        {
                            continue;
                        }

                        this.Kinematics[kinematicInformation.TrafoName.ToUpperInvariant()] = kinematicInformation;
                    }
                }
            }

            // The flag is set only after both files load; if parsing throws, the next call retries
            // with the entries added so far still present.
            this.isInitialized = true;
        }

        /// <summary>
        /// Initializes the external kinematics.
        /// </summary>
        private IEnumerable<KinematicInformation> InitializeExternalKinematics(Stream stream)
        {
            return ExtKinInformationParser.ReadKinematicInformations(stream);
        }

        /// <summary>
        /// Initializes the robots.
        /// </summary>
        private IEnumerable<KinematicInformation> InitializeRobots(Stream stream)
        {
            return RobotInformationParser.ReadKinematicInformations(stream);
        }
    }
}
