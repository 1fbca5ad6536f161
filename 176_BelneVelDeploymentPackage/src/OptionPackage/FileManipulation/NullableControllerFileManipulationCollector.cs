/*
 * Supplies an external-files collector that gathers nothing. CollectAll does no work, and
 * GetFilesToCollectCount reports zero files, so the count matches what CollectAll actually
 * collects.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.FileManipulation
{
    using System.Collections.Generic;
    using AtomsServices.Interfaces.FileManipulation;
    using AtomsServices.OptionHandling.FileManipulations.Progress;

    /// <summary>
    ///     A collector that collects no file at all.
    /// </summary>
    internal class NullableControllerFileManipulationCollector : IFileManipulationExternalFilesCollector
    {
        /// <summary>
        /// The context is ignored, no errors are added to fileManipulationErrors, and progress is
        /// never reported.
        /// </summary>
        public void CollectAll(FileManipulationDataContext context,
            IList<FileManipulationError> fileManipulationErrors, IFileManipulationProgress progress)
        {
        }

        public int GetFilesToCollectCount(FileManipulationDataContext context)
        {
            return 0;
        }
    }
}
