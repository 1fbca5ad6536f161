using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Interface for IFileManipulationSystemHistoriesFilterFactory
    /// </summary>
    public interface IFileManipulationSystemHistoriesFilterFactory
    {
        /// <summary>
        /// Creates file history filter for filtering the fileManipulationHistories from the <see cref="ObjectStore"/>
        /// </summary>
        /// <param name="deviceController">The current device controller</param>
        /// <param name="optionIdentifier">The current option identifier</param>
        /// <param name="optionVersion">The current option version</param>
        /// <returns>The created file system filter.</returns>
        IFilter<FileManipulationHistory> Create(IDeviceController deviceController, string optionIdentifier,
            string optionVersion);
    }
}
