/*
 * Contract for importing parts of a partial project into either a project or a catalog, as
 * reported by ImportTarget. GetProjectNodes supplies the tree of selectable nodes for a partial
 * project controller. ImportActiveDevice adds a device for one node. ImportBusStructure then
 * imports the bus structure below an already added device. ImportProConOS copies data from a
 * partial project object store.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.PartialProjectHandler.Shared;

namespace BelneVel.PartialProjectHandler.Contracts
{
    public interface IPartialProjectImporter
    {
        ICommandProvider CommandProvider { get; }
        ImportTarget ImportTarget { get; }
        IProjectNodeAdapterHelper ProjectNodeAdapterHelper { get; }
        IProjectNodesHandler ProjectNodesHandler { get; }
        ImportExportPrecondition GetPrecondition();
        IEnumerable<ProjectNodeAdapter> GetProjectNodes(IDeviceController partialProjectController);
        IActiveDevice ImportActiveDevice(ProjectNodeAdapter projectNode, IDeviceController projectDeviceController);

        /// <summary>
        /// The overload without importProConOS leaves that choice to the implementation.
        /// </summary>
        bool ImportBusStructure(ProjectNodeAdapter projectNode, IDeviceController projectDeviceController, IDeviceController partialProjectDeviceController,
            IActiveDevice addedDevice, bool importProConOS);

        // ReSharper disable once UnusedMember.Global
        bool ImportBusStructure(ProjectNodeAdapter projectNode, IDeviceController projectDeviceController, IDeviceController partialProjectDeviceController,
            IActiveDevice addedDevice);

        // ReSharper disable once UnusedMember.Global
        void ImportProConOS(IDeviceController projectDeviceController, IDeviceController partialProjectDeviceController, IObjectStore partialProjectObjectStore);
    }

    /// <summary>
    /// Destination of an import, either the open project or the catalog.
    /// </summary>
    public enum ImportTarget
    {
        Project,
        Catalog
    }
}
