/*
 * Builds the differ for one file manipulation by pairing a ChangedValueRecognizer keyed by its
 * identifier with a new FileManipulationHistoryRestorer. Each Create call returns new instances
 * that no other call shares.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// This factory creates instances of <see cref="FileManipulationHistoryDiffer" />
    /// </summary>
    public class FileManipulationHistoryDifferFactory : IFileManipulationHistoryDifferFactory
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FileManipulationHistoryDiffer" />
        /// </summary>
        public IFileManipulationHistoryDiffer Create(string fileManipulationIdentifier)
        {
            // The same identifier goes to the recognizer here and to the differ's property below,
            // so both point at one file manipulation.
            var changedValueRecognizer = new ChangedValueRecognizer(fileManipulationIdentifier);
            var fileManipulationHistoryManipulator = new FileManipulationHistoryRestorer();

            // Passing the identifier to the constructor does not set FileManipulationIdentifier,
            // so the initializer sets it on the differ itself.
            var returnCodeRepairerChain = new FileManipulationHistoryDiffer(changedValueRecognizer, fileManipulationHistoryManipulator)
            {
                FileManipulationIdentifier = fileManipulationIdentifier
            };

            return returnCodeRepairerChain;
        }
    }
}
