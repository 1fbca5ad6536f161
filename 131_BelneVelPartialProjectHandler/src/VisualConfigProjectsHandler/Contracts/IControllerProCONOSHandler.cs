using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Describes merge of controller and ProCon/OS.
    /// </summary>
    public interface IControllerProConOSHandler
    {
        /// <summary>
        /// Merges ProCon/OS of catalog and ProCon/OS of project.
        /// </summary>
        /// <param name="catalogDeviceController"> device controller of catalog</param>
        /// <param name="catalogObjectStore">object store of catalog</param>
        /// <param name="projectController"> device controller of project</param>
        /// <param name="projectObjectStore">object store of project</param>
        void Merge(IDeviceController catalogDeviceController, IObjectStore catalogObjectStore, IDeviceController projectController, IObjectStore projectObjectStore);

        /// <summary>
        /// Merges controller and ProCon/OS data for given device contoller.
        /// </summary>
        /// <param name="catalogDeviceController"> device controller of catalog</param>
        /// <param name="projectController">device controller of project</param>
        void MergeProConOSData(IDeviceController catalogDeviceController, IDeviceController projectController);

        /// <summary>
        /// Determines whether given device controller has a ProCon/OS option.
        /// </summary>
        /// <param name="controller"> device controller</param>
        /// <returns> true if given device controller has a ProCon/OS option, otherwise false</returns>
        bool HasProConOSOption(IDeviceController controller);
    }
}
