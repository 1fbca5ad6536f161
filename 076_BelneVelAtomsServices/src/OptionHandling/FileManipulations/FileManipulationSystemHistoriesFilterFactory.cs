using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Factory that creates <see cref="FileManipulationSystemHistoriesFilter"/>
    /// </summary>
    public class FileManipulationSystemHistoriesFilterFactory : IFileManipulationSystemHistoriesFilterFactory
    {
        /// <summary>
        /// Creates filter for device connections that match the given device name.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="optionIdentifier">
        /// The option identifier to filter.
        /// </param>
        /// <param name="optionVersion">
        /// The option version filter.
        /// </param>
        /// <returns>
        /// Returns a filter that only retunrs potential file manipulation histories that should be saved in system folder.
        /// </returns>
        public IFilter<FileManipulationHistory> Create(IDeviceController deviceController, string optionIdentifier, string optionVersion)
        {
            // A new filter each call, bound to one device, option and version; null arguments
            // throw in the filter's constructor.
            return new FileManipulationSystemHistoriesFilter(deviceController, optionIdentifier, optionVersion);
        }
    }
}
