using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Interface for re install recognizers.
    /// </summary>
    public interface IOptionReinstallRecognizer
    {
        /// <summary>
        /// Detects if the option is a reinstallation.
        /// </summary>
        /// <param name="selectedOption">the selected option</param>
        /// <param name="projectObjectStore">The currently opened projects <see cref="IObjectStore"/>.</param>
        /// <param name="deviceController">The deviceController for the installation.</param>
        /// <returns>true if a reinstallation is detected</returns>
        bool IsReinstallationOperation(IOptionDescription selectedOption, IObjectStore projectObjectStore,
            IDeviceController deviceController);
    }
}
