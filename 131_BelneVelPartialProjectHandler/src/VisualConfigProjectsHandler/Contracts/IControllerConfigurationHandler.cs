using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Describes merge of controller confgurations.
    /// </summary>
    public interface IControllerConfigurationHandler
    {
        /// <summary>
        /// Merges catalog and project controller configuration.
        /// </summary>
        /// <param name="dtmTree"> dtm tree</param>
        /// <param name="catalogDeviceController"> catalog device controller</param>
        /// <param name="projectController"> project device controller</param>
        /// <param name="objectStore"> object store</param>
        /// <param name="importProConOS">true if ProCon/OS option is mandatory, otherwise false</param>
        /// <returns>all merge operations successful</returns>
        bool Merge(IDtmTreeNode dtmTree, IDeviceController catalogDeviceController, IDeviceController projectController, IObjectStore objectStore, bool importProConOS);

        /// <summary>
        /// Merges catalog and project controller configuration.
        /// </summary>
        /// <param name="dtmTree"> dtm tree</param>
        /// <param name="catalogDeviceController"> catalog device controller</param>
        /// <param name="projectController"> project device controller</param>
        /// <param name="objectStore"> object store</param>
        /// <returns>all merge operations successful</returns>
        bool Merge(IDtmTreeNode dtmTree, IDeviceController catalogDeviceController, IDeviceController projectController, IObjectStore objectStore);
    }
}
