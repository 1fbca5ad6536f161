using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.Contracts;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Builds tree from potentail partial project informations.
    /// </summary>
    public interface IDtmTreeBuilder
    {
        /// <summary>
        /// Creates DTM tree of device controller.
        /// </summary>
        /// <param name="controller"> device controller</param>
        /// <param name="fdtMediator">FDT mediator</param>
        /// <param name="fdtContainer">FDT container</param>
        /// <returns>DTM tree</returns>
        IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer);

        /// <summary>
        /// Creates DTM tree of device controller.
        /// </summary>
        /// <param name="controller"> device controller</param>
        /// <param name="fdtMediator">FDT mediator</param>
        /// <param name="fdtContainer">FDT container</param>
        /// <param name="dtmSystemTagsToExclude">list of dtm system tags to exclude</param>
        /// <param name="profinetDeviceStackNode">selected profinet device stack node</param>
        /// <returns>DTM tree</returns>
        IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer, IList<string> dtmSystemTagsToExclude, ProjectNodeAdapter profinetDeviceStackNode);

        /// <summary>
        /// Creates DTM tree of device controller.
        /// </summary>
        /// <param name="controller"> device controller</param>
        /// <param name="fdtMediator">FDT mediator</param>
        /// <param name="fdtContainer">FDT container</param>
        /// <param name="importProfinetDeviceStackDialogLauncher"> imports profinet device stack dialog launcher</param>
        /// <returns>DTM tree</returns>
        IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer, IImportProfinetDeviceStackDialogLauncher importProfinetDeviceStackDialogLauncher);
    }
}
