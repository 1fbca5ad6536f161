using System.Collections.Generic;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Collect;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.Logging;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    /// <summary>
    /// This class collects all files which are imported during file update actions.
    /// The files are copied into the file import queue or singe file storage.
    /// </summary>
    public class FileUpdateExternalFilesCollector : IFileUpdateExternalFilesCollector
    {
        #region Public Interface IFileUpdateExternalFilesCollector

        #region Collect

        /// <summary>
        /// This method collects all external file update files from all update actions.
        /// </summary>
        /// <param name="deviceController">The current device controller.</param>
        /// <param name="objectStore">The object store, which contains the dependency nodes.</param>
        /// <param name="targetFileResolver">Resolver to resolve file path relative to current device controller.</param>
        /// <param name="fileManipulationErrors">The list of error messages.</param>
        /// <param name="progress">Progress object which need to report the current activity.</param>
        /// <param name="logger">Service that provides logging functions for support purposes.</param>
        public void Collect(IDeviceController deviceController, IObjectStore objectStore,
                            ITargetFileResolver targetFileResolver, IList<FileManipulationError> fileManipulationErrors,
                            IFileManipulationProgress progress, [NotNull] ILogger logger)
        {
            // Only the logger is checked here. The other arguments are passed unchecked to the
            // archive collector.
            if (logger == null)
            {
                throw new System.ArgumentNullException(nameof(logger));
            }

            // A new collector is built on every call, so no state carries over between
            // collections. Errors are reported by adding them to fileManipulationErrors, not by
            // throwing.
            var collector = new ArchiveFileCollector(targetFileResolver, logger);
            collector.Collect(deviceController, objectStore, fileManipulationErrors, progress);
        }

        #endregion Collect

        #endregion Public Interface IFileUpdateExternalFilesCollector
    }
}
