/*
 * Imports a partial project file into a given device controller without user interaction. Import
 * first checks the file with PartialProjectValidator, then selects and activates the controller
 * through the UI framework and command manager. It removes the top-level DTMs from the
 * controller's FDT project and runs ImportPartialProjectFilter the way the wizard would, with DTM
 * nodes checked. The solution is saved, and the controller deactivated, both before and after the
 * filter runs. Services are looked up from the service provider each time they are needed.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
    public partial class ImportFieldbusConfigFromPartialProject
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IDeviceController deviceController;
        private readonly IPartialProjectImporter importer;

        /// <summary>
        /// A null importer makes ImportPartialProject build a default one whose offsets come from
        /// DeviceImportParameters.Default.
        /// </summary>
        public ImportFieldbusConfigFromPartialProject(IServiceProvider serviceProvider, IDeviceController deviceController, IPartialProjectImporter importer = null)
        {
            this.serviceProvider = serviceProvider;
            this.deviceController = deviceController;
            this.importer = importer;
        }

        /// <summary>
        /// These are resolved from the service provider on every access and are null when the
        /// service is missing, because of the as-cast.
        /// </summary>
        private ISyritiaFdtContainer FdtContainer => serviceProvider.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
        private IFdtMediator2 FdtMediator => serviceProvider.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
        private IObjectStore ObjectStore => serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore;

        /// <summary>
        /// Returns NotSupported or ControllerNotActivated before any device is removed. Exceptions
        /// from validation, the filter or the importer are not caught here, so Ok is the only other
        /// result.
        /// </summary>
        public PartialProjectResult Import(string fileDialogFile)
        {
            var fileValidator = new PartialProjectValidator(serviceProvider);
            if (!fileValidator.IsProjectSupported(fileDialogFile)) {
                return PartialProjectResult.NotSupported;
            }

            if (!SetSelectedControllerAndActivate(deviceController)) {
                return PartialProjectResult.ControllerNotActivated;
            }

            // This empties the controller's FDT project of its top-level DTMs before anything is
            // imported.
            RemoveDevices();

            // The first save and deactivation persist the removal before the filter runs; the
            // second pair persists the imported result.
            SaveSolution(ObjectStore);
            DeactivateController();
            ImportPartialProject(fileDialogFile);
            SaveSolution(ObjectStore);
            DeactivateController();

            return PartialProjectResult.Ok;
        }

        /// <summary>
        /// Walks the list, checking each node and then its whole subtree.
        /// </summary>
        private static void CheckNodesRecursive(IEnumerable<ProjectNodeAdapter> projectNodes)
        {
            foreach (ProjectNodeAdapter projectNode in projectNodes) {
                projectNode.Checked = true;
                CheckNodesRecursive(projectNode.Nodes);
            }
        }

        /// <summary>
        /// Unchecks each top-level node first, which cascades false down its subtree. Only nodes
        /// whose Tag is an IDtmTreeNode are then checked again together with their subtrees.
        /// </summary>
        private void ActivateAllNodes(ImportPartialProjectFilter importPartialProjectFilter)
        {
            foreach (ProjectNodeAdapter node in importPartialProjectFilter.Nodes) {
                node.Checked = false;
                if (node.Tag is IDtmTreeNode) {
                    CheckNodesRecursive(node);
                }
            }
        }

        private void CheckNodesRecursive(ProjectNodeAdapter projectNode)
        {
            projectNode.Checked = true;
            CheckNodesRecursive(projectNode.Nodes);
        }

        /// <summary>
        /// Does nothing unless this instance's controller is the active one and a command manager
        /// exists. It then runs the ActivateController command with no argument, unlike
        /// SetSelectedControllerAndActivate, which passes the controller.
        /// </summary>
        private void DeactivateController()
        {
            if (!IsControllerActive()) {
                return;
            }

            var uiService = serviceProvider.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            if (uiService is null) {
                return;
            }

            uiService.GetCommandInfo("BelneVel.ToolMediatorComponent.ActivateController").Command.Execute(null, null);
        }

        /// <summary>
        /// Drives the filter like the interactive wizard would, advancing two pages and selecting
        /// nodes before Finish. I/O offsets come from the importer given at construction, or else
        /// from the default import parameters.
        /// </summary>
        private void ImportPartialProject(string fileDialogFile)
        {
            var importer = this.importer ?? new PartialProjectIntoProjectImporter(ObjectStore, FdtMediator, FdtContainer) {
                OffsetControlLauncher = new PartialProjectOffsetControlLauncher(DeviceImportParameters.Default)
            };
            var importPartialProjectFilter = new ImportPartialProjectFilter(serviceProvider, importer, deviceController) {
                SelectedController = deviceController,
                FileName = fileDialogFile
            };

            importPartialProjectFilter.NextPage();
            importPartialProjectFilter.NextPage();

            // activate all nodes
            ActivateAllNodes(importPartialProjectFilter);

            importPartialProjectFilter.Finish();
        }

        /// <summary>
        /// Compares the ActiveDeviceController context value with this instance's controller.
        /// Returns false when the UI framework or the context value is missing.
        /// </summary>
        private bool IsControllerActive()
        {
            if (serviceProvider?.GetService(typeof(IUIFramework2)) is IUIFramework2 uiFramework) {
                if (uiFramework.GetContext("BelneVel.ActiveDeviceController").Value is IDeviceController activeController) {
                    return Equals(deviceController, activeController);
                }
            }

            return false;
        }

        private void RemoveDevices()
        {
            // Uses the controller's own FDT container rather than the FdtContainer property.
            ISyritiaFdtContainer fdtContainer = deviceController.GetService<ISyritiaFdtContainer>();
            if (fdtContainer.Project is not null) {
                // The children are copied into a list first, so removing them does not change the
                // sequence being enumerated.
                System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<IDtmProxy>(fdtContainer.Project.Children)).ForEach(
                    delegate(IDtmProxy child) {
                        fdtContainer.Project.Remove(child, true, true);
                    });
            }
        }

        /// <summary>
        /// Returns false when there is no UI framework, no object store, or a transaction is open.
        /// Returns true without activating when there is no command manager or the active
        /// controller already has the same Name. Otherwise the solution is saved and
        /// ActivateController runs with the controller as its argument. The selection on the UI
        /// framework is set whether or not activation follows.
        /// </summary>
        private bool SetSelectedControllerAndActivate(IDeviceController controller)
        {
            if (serviceProvider.GetService(typeof(IUIFramework2)) is not IUIFramework2 uiFramework) {
                return false;
            }

            IContext activeContext = uiFramework.GetContext("BelneVel.ActiveDeviceController");
            uiFramework.SelectedObject = controller;

            if (serviceProvider.GetService(typeof(ISyritiaCommandManager)) is not ISyritiaCommandManager commandManager) {
                return true;
            }

            var activeController = activeContext.Value as IDeviceController;
            // Controllers are compared by Name, so a different instance with an equal name counts
            // as already active.
            if (Equals(activeController?.Name, controller.Name)) {
                return true;
            }

            if (serviceProvider.GetService(typeof(IObjectStore)) is not IObjectStore objectStore) {
                return false;
            }

            if (objectStore.CurrentTransactionDomain.IsTransactionActive) {
                return false;
            }

            SaveSolution(objectStore);

            commandManager.GetCommandInfo("BelneVel.ToolMediatorComponent.ActivateController").Command.Execute(null, new object[] { controller });
            return true;
        }
    }
}
