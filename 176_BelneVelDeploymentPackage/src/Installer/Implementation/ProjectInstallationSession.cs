/*
 * Holds the state of one project installation: a fresh temporary source directory, the solution
 * containers for the new, current and base project, and three lists of KOP file containers.
 * Callers fill the container properties and Strategy after construction. GetFileContainer finds a
 * container by name across these, and ExcludeFilter turns the strategy's ignore paths into one
 * cached FileSelector. Disposal, whether explicit or from the finalizer, runs at most once, and
 * only an explicit call closes and forgets every container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    using System.IO;

    using Atoms;
    using Atoms.Device;

    using Common.Configuration;

    using Contracts;
    using Contracts.DeviceInfoService;

    using CoreUtil.IO;

    using Logging;


    public class ProjectInstallationSession : LandaliaInstallationSession<ProjectInfo>
    {
        private FileSelector fileSelector;

        /// <summary>
        /// Random names under the system temp path are tried until one names neither a file nor a
        /// directory, and that name is created as SourcePath.
        /// </summary>
        internal ProjectInstallationSession(FullDeviceInfo deviceInfo, bool isKrcRunning, InstallationSource installationSource)
            : base(deviceInfo, isKrcRunning, installationSource)
        {
            do
            {
                SourcePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
            while (File.Exists(SourcePath) || Directory.Exists(SourcePath));

            Directory.CreateDirectory(SourcePath);
            ExtractedKopFileContainers = new List<IKopFileContainer>();
            MemoryKopFileContainers = new List<IKopFileContainer>();
            UpdateKopFileContainers = new List<IKopFileContainer>();
        }

        /// <summary>
        /// The finalizer passes false, so containers are left untouched here and only the disposed
        /// flag is set.
        /// </summary>
        ~ProjectInstallationSession()
        {
            Dispose(false);
        }

        public override FileSelector ExcludeFilter
        {
            get
            {
                // The selector is built on the first read that finds Strategy and its IgnoreFilter
                // set, and is cached afterwards, so later changes to Strategy are ignored. If no
                // filter has a path, it stays null and the build is retried on each read.
                if (fileSelector == null && Strategy != null && Strategy.IgnoreFilter != null)
                {
                    var result = new List<string>(Strategy.IgnoreFilter.Length);

                    foreach (var filter in Strategy.IgnoreFilter)
                    {
                        var filterPath = string.Empty;

                        if (!string.IsNullOrEmpty(filter.Path))
                        {
                            // A path without a volume separator is taken as relative to the KRC
                            // directory, so "\\Data\\x" becomes KRCDirectory\\Data\\x. Paths with
                            // a drive are used unchanged unless they start with one of the two
                            // prefixes below.
                            if (filter.Path.IndexOf(Path.VolumeSeparatorChar) == -1)
                            {
                                filterPath = Path.Combine(
                                    ApplicationEnvironment.Current.KRCDirectory,
                                    filter.Path.TrimStart('\\'));
                            }
                            else if (filter.Path.StartsWith("KRC:\\", 
                                StringComparison.OrdinalIgnoreCase))
                            {
                                // For example, "KRC:\\R1\\a.src" becomes
                                // KRCDirectory\\Roboter\\Krc\\R1\\a.src; the Config prefix maps to
                                // Roboter\\Config in the same way.
                                var krcpath = Path.Combine(ApplicationEnvironment.Current.KRCDirectory, "Roboter\\Krc");
                                filterPath = Path.Combine(krcpath, filter.Path.Substring("KRC:\\".Length));
                            }
                            else if (filter.Path.StartsWith("Config:\\", StringComparison.OrdinalIgnoreCase))
                            {
                                var configpath = Path.Combine(ApplicationEnvironment.Current.KRCDirectory, "Roboter\\Config");
                                filterPath = Path.Combine(configpath, filter.Path.Substring("Config:\\".Length));
                            }
                            else
                            {
                                filterPath = filter.Path;
                            }

                            // Add only new filter.
                            if (result.FindIndex(s => s.Equals(filterPath, StringComparison.OrdinalIgnoreCase)) == -1)
                            {
                                // Duplicates are found ignoring case, and each kept path is stored
                                // lower-cased.
                                result.Add(filterPath.ToLowerInvariant());
                            }
                        }
                    }

                    // A single path is passed to the selector as it is. Several paths are joined
                    // as alternatives, so two paths p1 and p2 give "name=p1 or name=p2".
                    if (result.Count == 1)
                    {
                        fileSelector = new FileSelector(result[0]);
                        PackageInstallationLogger.Log(null, LoggingCategory.Info, $"The FileSelector created for single pattern '{result[0]}' is '{fileSelector}.'", 100);
                    }
                    else if (result.Count > 1)
                    {
                        var stringBuilder = new StringBuilder("name=" + result[0]);

                        for (var i = 1; i < result.Count; i++)
                        {
                            stringBuilder.Append(" or name=").Append(result[i]);
                        }

                        PackageInstallationLogger.Log(null, LoggingCategory.Info, $"The FileSelector created for pattern '{stringBuilder}' is '{fileSelector}.'", 100);
                        fileSelector = new FileSelector(stringBuilder.ToString());
                    }
                }

                return fileSelector;
            }
        }

        /// <summary>
        /// Every project session reports that a restart is needed.
        /// </summary>
        public override bool ForceReboot
        {
            get
            {
                // Update of projects always requires a KRC restart
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the factory setup session.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is the factory setup session; otherwise, <c>false</c>.
        /// </value>
        public bool IsFactorySetupSession { get; set; }

        internal ISolutionContainer BaseFileContainer { get; set; }
        internal ISolutionContainer CurrentFileContainer { get; set; }

        internal ProjectInfo CurrentProject { get; set; }

        internal List<IKopFileContainer> ExtractedKopFileContainers { get; private set; }

        internal List<IKopFileContainer> MemoryKopFileContainers { get; private set; }

        internal ISolutionContainer NewFileContainer { get; set; }

        internal string PackagePath { get; set; }

        internal InstallerStrategyConfiguration Strategy { get; set; }

        internal List<IKopFileContainer> UpdateKopFileContainers { get; private set; }

        // Flag: Has Dispose already been called?
        private bool IsDisposed { get; set; }

        /// <summary>
        /// NewFileContainer must be set before this is called.
        /// </summary>
        public override IDeviceController GetDeviceController()
        {
            return NewFileContainer.DeviceController;
        }

        public override IFileContainer GetFileContainer(string name)
        {
            // A null or empty name throws.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name");
            }

            // Containers are checked in the order new, base, current, then the extracted KOP
            // containers. The first exact, case-sensitive name match wins, and null is returned
            // when nothing matches.
            if (NewFileContainer != null && NewFileContainer.Name == name)
            {
                return NewFileContainer;
            }

            if (BaseFileContainer != null && BaseFileContainer.Name == name)
            {
                return BaseFileContainer;
            }

            if (CurrentFileContainer != null && CurrentFileContainer.Name == name)
            {
                return CurrentFileContainer;
            }

            return ExtractedKopFileContainers.FirstOrDefault(container => container.Name == name);
        }

        internal void CloseAllFileContainers()
        {
            if (NewFileContainer != null)
            {
                NewFileContainer.Dispose();
            }

            if (CurrentFileContainer != null)
            {
                CurrentFileContainer.Dispose();
            }

            if (BaseFileContainer != null)
            {
                BaseFileContainer.Dispose();
            }

            // Union yields a container held in more than one list only once, so it is disposed a
            // single time, and null entries are skipped.
            foreach (var container in
                MemoryKopFileContainers.Union(UpdateKopFileContainers).Union(ExtractedKopFileContainers).Where(container => container != null))
            {
                container.Dispose();
            }

            // Emptying the lists and nulling the properties means a repeated call finds nothing
            // left to dispose.
            MemoryKopFileContainers.Clear();
            UpdateKopFileContainers.Clear();
            ExtractedKopFileContainers.Clear();
            NewFileContainer = null;
            CurrentFileContainer = null;
            BaseFileContainer = null;
        }

        /// <summary>
        /// The flag is set before closing, so a repeated call returns at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (IsDisposed)
            {
                return;
            }

            // If disposing equals true, dispose all managed and unmanaged resources.
            IsDisposed = true;

            // Containers are closed only on explicit disposal, not when called from the finalizer.
            if (disposing)
            {
                CloseAllFileContainers();
            }
        }
    }
}
