using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// interface for IFileManipulationHistoryDiffer
    /// </summary>
    public interface IFileManipulationHistoryDiffer
    {
        /// <summary>
        /// Prepares all used files for a file manipulation.
        /// </summary>
        /// <param name="workingDirectory">The file manipulation working directory.</param>
        /// <param name="targetFilePath">The target file.</param>
        /// <param name="filesToManipulate">A list of files which are used by file manipulation.</param>
        /// <param name="xchgFileInputActions">A list of input actions to check for lines to cut.</param>
        List<TargetFileContext> Prepare([NotNull] string workingDirectory, [NotNull] string targetFilePath,
            [NotNull] IEnumerable<string> filesToManipulate,
            [NotNull] ICollection<BaseXchgFileInputAction> xchgFileInputActions);

        /// <summary>
        /// Executes the diff to the manipulated after merge files.
        /// </summary>
        /// <param name="manipulatedAfterMerge">the manipulated for merge</param>
        IList<string> Finalize(IList<string> manipulatedAfterMerge);

        /// <summary>
        /// Executes the diff to the origin files.
        /// </summary>
        /// <param name="mergeContext">merge context for merge diff</param>
        /// <param name="fileChangeIndex">file index</param>
        IList<string> Merge(MergeContext mergeContext, int? fileChangeIndex = null);

        /// <summary>
        /// Collects the history of the manipulated files.
        /// </summary>
        /// <param name="filesToCollect">The original target file to check.</param>
        Dictionary<string, IList<string>> CollectManipulatedFiles(
            [NotNull] IEnumerable<string> filesToCollect);
    }
}
