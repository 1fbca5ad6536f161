/*
 * Supplies an external-files extractor that extracts nothing. ExtractAll hands back an empty error
 * sequence without touching any file, and GetFilesToExtractCount reports zero, so the reported
 * count matches the work done.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.FileManipulation
{
    using System.Collections.Generic;
    using System.Linq;
    using AtomsServices.Interfaces.FileManipulation;
    using AtomsServices.OptionHandling.FileManipulations.Progress;

    /// <summary>
    ///     A fileManipulationExtracter that extracts no file at all and returns no errors.
    /// </summary>
    internal class NullableControllerFileManipulationExtractor : IFileManipulationExternalFilesExtractor
    {
        public IEnumerable<FileManipulationError> ExtractAll(FileManipulationDataContext context,
            IFileManipulationProgress fileManipulationProgress)
        {
            // Yields an empty sequence rather than null, so the result can be enumerated directly.
            // The fileManipulationProgress argument is never used.
            return Enumerable.Empty<FileManipulationError>();
        }

        public int GetFilesToExtractCount(FileManipulationDataContext context)
        {
            return 0;
        }
    }
}
