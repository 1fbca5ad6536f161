using System;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    /// <summary>
    /// Brings a catalog file of an older version up to the version of this program: a catalog of
    /// version 2 cannot be updated, one of a newer version is not touched; otherwise the object store's
    /// upgrader opens the file as it is and saves it in the current version.
    /// </summary>
    internal class SolutionUpdaterManager
    {
        /// <summary>
        /// The object store's own upgrader (opens an older file as it is and saves it again).
        /// </summary>
        private const string StoreUpgrader = "Syritia.ObjectStore.DomainObjects.Upgrader, Syritia.ObjectStoreImpl";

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
        /// <returns>Changed when the file was written in the current version.</returns>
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

            this.progress.Begin("Update " + this.fileName, 1);
            this.progress.EnableCancellation(this.UserInteractive);
            try
            {
                if (this.UserInteractive && this.progress.CancelRequested())
                {
                    return UpdateResult.CanceledUpdate;
                }

                var upgrader = (IUpgrader)Activator.CreateInstance(Type.GetType(StoreUpgrader, true));
                upgrader.Upgrade(this.objectStore, this.fromVersion, this.fileName, string.Empty);
                this.progress.Progress(1);
                return UpdateResult.Changed;
            }
            finally
            {
                this.progress.End();
            }
        }
    }
}
