using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces
{
    /// <summary>
    /// This manager handled merging between platforms with and without KRC.
    /// </summary>
    public interface IPlcMergeManager
    {
        /// <summary>
        /// Creates the PlcNodeViewModel that contains all valid merge options and a description for them.
        /// </summary>
        /// <param name="targetController">The device controller, the plugins should be merged to.</param>
        /// <param name="sourceController">The source device controller, the plugins should be merged from.</param>
        /// <returns>A node view model containing all valid merge options for the targetController.</returns>
        PlcNodeViewModel CreateViewModel(IDeviceController targetController, IDeviceController sourceController);

        /// <summary>
        /// Merges sources from PlcNodeViewModel into developed source on targetController.
        /// </summary>
        /// <param name="plcNodeViewModel">Node view model that contains cached values of all relevant options.</param>
        void Merge(PlcNodeViewModel plcNodeViewModel);
    }
}
