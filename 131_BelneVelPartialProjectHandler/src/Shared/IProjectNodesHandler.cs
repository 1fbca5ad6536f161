using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.Shared
{
    /// <summary>
    /// Describes the handling of project node adapters.
    /// </summary>
    public interface IProjectNodesHandler
    {
        /// <summary>
        /// Gets the DTM tree builder.
        /// </summary>
        IDtmTreeBuilder DtmTreeBuilder { get; }

        /// <summary>
        /// Gets project nodes of FDT cell which contain device controller of given device controller.
        /// </summary>
        /// <param name="controller"> currently active device controller (catalog device controller of catalog import / project device controller of project import)</param>
        /// <returns>project nodes of FDT cell which contain device controller of given device controller</returns>
        IEnumerable<ProjectNodeAdapter> GetCatalogImportProjectNodes(IDeviceController controller);

        /// <summary>
        /// Gets project nodes of FDT cell which contain devices controller of given devices controller.
        /// </summary>
        /// <param name="controllers">devices controller which are exported from IO Offset Dialog</param>
        /// <param name="fdtMediator"> FDT mediator</param>
        /// <param name="fdtContainer"> FDT container</param>
        /// <returns>project nodes of FDT cell which contain device controller of given device controller</returns>
        IEnumerable<ProjectNodeAdapter> GetExportProjectNodes(IEnumerable<IDeviceController> controllers, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer);

        /// <summary>
        /// Gets project nodes of FDT cell which contain device controller of given device controller.
        /// </summary>
        /// <param name="controller"> currently active device controller (project device controller of project import)</param>
        /// <param name="fdtMediator"> FDT mediator</param>
        /// <param name="fdtContainer"> FDT container</param>
        /// <returns>project nodes of FDT cell which contain device controller of given device controller</returns>
        IEnumerable<ProjectNodeAdapter> GetProjectImportProjectNodes(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer);
    }
}
