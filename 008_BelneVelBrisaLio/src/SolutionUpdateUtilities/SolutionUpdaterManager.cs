using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    /// <summary>
    /// Brings a solution file of an older version up to the version of this program: a solution of version 2 cannot
    /// be updated, one of a newer version is not touched; otherwise the file is opened as it is, the updaters of the
    /// versions from the solution's up to the program's change it in turn, and it is saved with the program's platform
    /// version. A solution whose update does not succeed is closed unsaved.
    /// </summary>
    public class SolutionUpdaterManager
    {
        /// <summary>
        /// Each updater with the solution version it updates from, in order (the updaters of versions before 2.4 are not
        /// in this build: version 2 is refused).
        /// </summary>
        private static readonly KeyValuePair<Version, Func<IUpdater>>[] Updaters =
        {
            new KeyValuePair<Version, Func<IUpdater>>(new Version(2, 4, 0, 0), () => new From2400Updater()),
            new KeyValuePair<Version, Func<IUpdater>>(new Version(3, 1, 0, 0), () => new From3100Updater()),
            new KeyValuePair<Version, Func<IUpdater>>(new Version(4, 0, 0, 0), () => new From4000Updater())
        };

        private readonly IObjectStore objectStore;
        private readonly string fileName;
        private readonly Version fromVersion;
        private readonly Version toVersion;
        private readonly IProgress progress;

        public SolutionUpdaterManager(IObjectStore objectStore, string fileName, Version fromVersion, Version toVersion, IProgress progress)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.fileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            this.fromVersion = fromVersion ?? throw new ArgumentNullException(nameof(fromVersion));
            this.toVersion = toVersion ?? throw new ArgumentNullException(nameof(toVersion));
            this.progress = progress ?? throw new ArgumentNullException(nameof(progress));
        }

        /// <summary>
        /// Gets or sets whether the user may be asked (and may cancel through the progress).
        /// </summary>
        public bool UserInteractive { get; set; }

        /// <summary>
        /// Runs the update.
        /// </summary>
        /// <returns>Changed when the file was written in the current version; else the result of the updater that
        /// did not succeed, or why nothing was updated.</returns>
        public UpdateResult DoUpdate()
        {
            if (this.fromVersion.Major <= 2)
            {
                return UpdateResult.VersionTwoNotSupported;
            }

            if (this.fromVersion > this.toVersion)
            {
                return UpdateResult.SolutionNewerThanApplication;
            }

            if (this.fromVersion == this.toVersion)
            {
                return UpdateResult.None;
            }

            // An updater applies when its version lies between the solution's (included) and the program's.
            var updaters = Updaters.Where(u => u.Key >= this.fromVersion && u.Key < this.toVersion).ToList();
            this.progress.Begin("Update " + this.fileName, updaters.Count + 1);
            this.progress.EnableCancellation(this.UserInteractive);
            try
            {
                if (this.UserInteractive && this.progress.CancelRequested())
                {
                    return UpdateResult.CanceledUpdate;
                }

                this.OpenAsItIs();
                this.progress.Progress(1);

                int step = 1;
                foreach (var entry in updaters)
                {
                    IUpdater updater = entry.Value();
                    updater.Initialize(this.objectStore, this.objectStore, entry.Key > this.fromVersion ? entry.Key : this.fromVersion, this.fileName);
                    UpdateResult result = updater.UpdateSolution();
                    if (result != UpdateResult.Success)
                    {
                        this.objectStore.Solution.Close();
                        return result;
                    }

                    this.progress.Progress(++step);
                }

                SolutionMetadataManager.SetExtendedInfoField(this.objectStore.Solution, SolutionMetadataManager.PredefinedFields.PlatformVersion, this.toVersion.ToString(), false);
                this.objectStore.Solution.Save();
                return UpdateResult.Changed;
            }
            catch (Exception)
            {
                this.objectStore.Solution.Close();
                throw;
            }
            finally
            {
                this.progress.End();
            }
        }

        /// <summary>
        /// Opens the file in the store although its version is not the store's: the conflict the open raises is
        /// accepted after the program's own handlers (which refuse older files) had their say.
        /// </summary>
        private void OpenAsItIs()
        {
            EventHandler<SolutionVersionConflictEventArgs> accept = (sender, e) => e.Cancel = false;
            EventHandler<CatalogVersionConflictEventArgs> acceptCatalog = (sender, e) => e.Cancel = false;
            this.objectStore.Solution.SolutionVersionConflict += accept;
            this.objectStore.Solution.CatalogVersionConflict += acceptCatalog;
            try
            {
                this.objectStore.Solution.Open(this.fileName);
            }
            finally
            {
                this.objectStore.Solution.SolutionVersionConflict -= accept;
                this.objectStore.Solution.CatalogVersionConflict -= acceptCatalog;
            }
        }
    }
}
