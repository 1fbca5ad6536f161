using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    /// <summary>
    /// Interface for xchg executor factories.
    /// </summary>
    public interface IXchgExecutorFactory
    {
        /// <summary>
        /// Creates a file manipulation executor.
        /// </summary>
        /// <param name="fileManipulationTool">the file manipulation tool</param>
        /// <param name="targetFileResolver">A <see cref="ITargetFileResolver"/> to determine the destination path of a file manipulation.</param>
        /// <returns>The created executor.</returns>
        IXchgExecutor<FileManipulationAction> CreateFileManipulationExecutor(
            FileManipulationTool fileManipulationTool, ITargetFileResolver targetFileResolver);

        /// <summary>
        /// Creates a file update executor.
        /// </summary>
        /// <param name="fileManipulationTool">the file manipulation tool</param>
        /// <param name="sourceFileResolver">A <see cref="ITargetFileResolver"/> to determine the source path of a file update.</param>
        /// <param name="destinationFileResolver">A <see cref="ITargetFileResolver"/> to determine the destination path of a file update.</param>
        /// <returns>The created executor.</returns>
        IXchgExecutor<FileUpdateAction> CreateFileUpdateExecutor(FileManipulationTool fileManipulationTool,
            ITargetFileResolver sourceFileResolver, ITargetFileResolver destinationFileResolver);
    }
}
