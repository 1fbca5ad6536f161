using System;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.BrisaLio.SolutionUpdateUtilities;
using BelneVel.CoreUtil.Logging;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.BrisaLio
{
    /// <summary>
    ///     Tells the internal platform version a project was written with and whether it needs an update to this
    ///     version.
    /// </summary>
    public class UpdateManagerService : IUpdateManager
    {
        private readonly ISyritiaComponentFramework componentFramework;

        /// <summary>
        ///     Initializes a new instance of the <see cref="UpdateManagerService" /> class.
        /// </summary>
        public UpdateManagerService(ISyritiaComponentFramework componentFramework)
        {
            this.componentFramework = componentFramework;
        }

        private IObjectStore ObjectStore => this.componentFramework.GetService(typeof(IObjectStore)) as IObjectStore;

        /// <summary>
        ///     Reads the internal platform version stored in the project file; null when the file holds none.
        /// </summary>
        public static Version CheckForUpdate(string filePath, IObjectStore objectStore)
        {
            return GetInternalPlatformVersion(filePath, objectStore, null);
        }

        /// <summary>
        ///     Gets the internal platform version stored in the project file, or <paramref name="knownVersion" /> when
        ///     it is given (the version read before the file was opened).
        /// </summary>
        public static Version GetInternalPlatformVersion(string solutionName, IObjectStore objectStore, Version knownVersion = null)
        {
            if (knownVersion != null)
            {
                return knownVersion;
            }

            try
            {
                string value = SolutionMetadataManager.GetExtendedInfoField(objectStore, solutionName, SolutionMetadataManager.PredefinedFields.PlatformVersion);
                return Version.TryParse(value, out Version version) ? version : null;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                return null;
            }
        }

        /// <summary>
        ///     Updates a project from <paramref name="solutionVersion" /> to <paramref name="platformVersion" />: nothing
        ///     for the same version or none known, a refusal for a newer one, else the updaters in between
        ///     (<see cref="SolutionUpdaterManager" />).
        /// </summary>
        public static UpdateResult UpdateProject(IObjectStore objectStore, IProgress progress, string solutionName, Version solutionVersion, Version platformVersion, bool createBackup, bool interactive)
        {
            if (solutionVersion == null || solutionVersion == platformVersion)
            {
                return UpdateResult.None;
            }

            if (solutionVersion > platformVersion)
            {
                return UpdateResult.SolutionInFutureVersion;
            }

            // As the catalog editor's UpdateHelper: the updaters from the project's version up to the program's run
            // through the solution updater manager, without asking the user unless interactive.
            return new SolutionUpdaterManager(objectStore, solutionName, solutionVersion, platformVersion, progress)
            {
                UserInteractive = interactive
            }.DoUpdate();
        }

        /// <inheritdoc />
        public bool ProjectNeedsUpdate(string projectFileName)
        {
            Version version = GetInternalPlatformVersion(projectFileName, this.ObjectStore);
            return version != null && version < BrisaLioComponent.AssemblyPlatformVersion;
        }

        /// <inheritdoc />
        public bool ProjectNeedsUpdate(ISolution solution)
        {
            return solution != null && this.ProjectNeedsUpdate(solution.ConnectionString);
        }

        /// <inheritdoc />
        public UpdateResult UpdateProject(string projectFileName, bool createBackup, bool interactive)
        {
            var progress = this.componentFramework.GetService(typeof(IProgress)) as IProgress;
            return UpdateProject(this.ObjectStore, progress, projectFileName, GetInternalPlatformVersion(projectFileName, this.ObjectStore), BrisaLioComponent.AssemblyPlatformVersion, createBackup, interactive);
        }
    }
}
