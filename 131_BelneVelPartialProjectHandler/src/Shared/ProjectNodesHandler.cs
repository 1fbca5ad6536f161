/*
 * Builds the ProjectNodeAdapter trees shown by the catalog import, export and project import
 * wizards. Each path combines the same pieces: checked nodes for active devices, a bus structure
 * node mirroring a DTM tree or an FDT properties tree, and nodes for ProConOS options. Export
 * wraps each controller in its own root node, while project import returns a flat list. Project
 * import also first pushes the controller's environment into every DTM that accepts it. The DTM
 * tree comes from a DtmTreeBuilder that is created lazily unless one is supplied.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.ExportWizard;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.Common.OptionPackage.Helper;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.PartialProjectHandler.Shared
{
    public class ProjectNodesHandler : IProjectNodesHandler
    {
        private IDtmTreeBuilder dtmTreeBuilder;

        /// <summary>
        /// The builder is created on first read. The internal setter lets a different builder be
        /// supplied, but it must be set before the first read to take effect.
        /// </summary>
        public IDtmTreeBuilder DtmTreeBuilder
        {
            get { return dtmTreeBuilder ?? (dtmTreeBuilder = new DtmTreeBuilder()); }
            internal set { dtmTreeBuilder = value; }
        }

        /// <summary>
        /// This is an iterator: one node per active device, built only when the result is
        /// enumerated, with no controller root above them (parent is null).
        /// </summary>
        public IEnumerable<ProjectNodeAdapter> GetCatalogImportProjectNodes(IDeviceController controller)
        {
            foreach (var activeDevice in controller.ActiveDevices)
            {
                var deviceNode = CreateActiveDeviceNode(activeDevice, null);

                // The bus structure node is added only when the controller's properties root holds
                // an FDT tool node.
                if (activeDevice.Controller.PropertiesRoot.ContainsNode(ProjectsHandler.FdtToolName))
                {
                    AddBusStructureNode(deviceNode, activeDevice);
                }

                yield return deviceNode;
            }
        }

        /// <summary>
        /// Yields one checkable root per controller containing its active devices, then the
        /// mirrored DTM bus structure, then ProConOS option nodes, in that order. Because this is
        /// an iterator, CreateDtmTree runs again for each controller every time the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<ProjectNodeAdapter> GetExportProjectNodes(IEnumerable<IDeviceController> controllers, IFdtMediator2 fdtMediator,
            ISyritiaFdtContainer fdtContainer)
        {
            foreach (var controller in controllers)
            {
                var controllerNode = new ProjectNodeAdapter(null)
                {
                    NodeName = controller.DefaultName(),
                    Icon = DefaultImageAttribute.GetValue(controller),
                    HasCheckedState = true,
                    Nodes = new List<ProjectNodeAdapter>(),
                    Tag = controller
                };

                foreach (var deviceNode in controller.ActiveDevices.Select(activeDevice => CreateActiveDeviceNode(activeDevice, controllerNode)))
                {
                    controllerNode.Nodes.Add(deviceNode);
                }

                var dtmTreeNode = DtmTreeBuilder.CreateDtmTree(controller, fdtMediator, fdtContainer);
                var busStructureNode = GetBusStructureNode(false, dtmTreeNode, controllerNode);
                if (busStructureNode != null)
                {
                    controllerNode.Nodes.Add(busStructureNode);
                }

                GetProConOsNodes(controller, controllerNode).ForEach(controllerNode.Nodes.Add);

                yield return controllerNode;
            }
        }

        /// <summary>
        /// Unlike export, the result is an eagerly built flat list with no controller root. It
        /// holds active devices marked as independent, then the bus structure node, then ProConOS
        /// nodes.
        /// </summary>
        public IEnumerable<ProjectNodeAdapter> GetProjectImportProjectNodes(IDeviceController controller, IFdtMediator2 fdtMediator,
            ISyritiaFdtContainer fdtContainer)
        {
            var projectNodesList = new List<ProjectNodeAdapter>();

            var controllerDtmTreeNode = DtmTreeBuilder.CreateDtmTree(controller, fdtMediator, fdtContainer);
            // The environment is assigned across the DTM tree before the bus structure nodes are
            // built from that tree.
            SetControllerBusController(controllerDtmTreeNode, controller);

            if (controller.ActiveDevices.Any())
            {
                projectNodesList.AddRange(controller.ActiveDevices.Select(activeDevice => CreateActiveDeviceNode(activeDevice, null, isIndependentNode: true)));
            }

            var busStructureNode = GetBusStructureNode(true, controllerDtmTreeNode, null);
            if (busStructureNode != null)
            {
                projectNodesList.Add(busStructureNode);
            }

            GetProConOsNodes(controller, null).ForEach(projectNodesList.Add);

            return projectNodesList;
        }

        /// <summary>
        /// Walks the DTM tree recursively and gives the controller's environment to each DTM whose
        /// encapsulated object implements IControllerEnvironment. The returned flag covers only the
        /// node passed in, not its descendants. A null node or proxy returns false without visiting
        /// children.
        /// </summary>
        private bool SetControllerBusController(IDtmTreeNode dtmTreeNode, IDeviceController controller)
        {
            if (dtmTreeNode?.DtmProxy == null)
            {
                return false;
            }

            // DtmProxy is cast to IProjectNode, which throws if it is not one. An encapsulated
            // object that is not an IControllerEnvironment is simply skipped.
            var controllerEnvironment = ((IProjectNode)dtmTreeNode.DtmProxy).EncapsulatedObject as IControllerEnvironment;
            var controllerReferenceSet = false;

            if (controllerEnvironment != null)
            {
                controllerEnvironment.ControllerEnvironment = EnvironmentProvider.GetEnvironment(controller);
                controllerReferenceSet = true;
            }

            foreach (var dtmChildTreeNode in dtmTreeNode.Nodes)
            {
                SetControllerBusController(dtmChildTreeNode, controller);
            }

            return controllerReferenceSet;
        }

        /// <summary>
        /// Adds a bus structure child, checkable only when the device has a controller, then
        /// mirrors the controller's FDT tool properties tree beneath it. Without a controller or
        /// that properties node, the bus structure node stays empty.
        /// </summary>
        private static void AddBusStructureNode(ProjectNodeAdapter deviceNode, IActiveDevice activeDevice)
        {
            var busStructureNode = new ProjectNodeAdapter(deviceNode)
            {
                NodeName = Properties.Resources.BusStructureNodeName,
                Icon = Properties.Resources.BusStructureIcon,
                HasCheckedState = activeDevice.Controller != null,
                Tag = Properties.Resources.BusStructureNodeName,
                Checked = true,
            };
            deviceNode.Nodes.Add(busStructureNode);

            var controller = activeDevice.Controller;
            if (controller == null
                || !controller.PropertiesRoot.ContainsNode(ProjectsHandler.FdtToolName))
            {
                return;
            }

            var propertiesRoot = controller.PropertiesRoot.GetPropertiesNode(ProjectsHandler.FdtToolName);
            AddPropertiesNodes(busStructureNode, propertiesRoot);
        }

        /// <summary>
        /// Copies the properties tree recursively into display nodes; they appear checked but have
        /// no checkbox of their own.
        /// </summary>
        private static void AddPropertiesNodes(ProjectNodeAdapter parentNode, IPropertiesNode propertiesNode)
        {
            foreach (var propertiesNodeChild in propertiesNode.Nodes)
            {
                var deviceBusNode = new ProjectNodeAdapter(parentNode)
                {
                    NodeName = propertiesNodeChild.DisplayName,
                    HasCheckedState = false,
                    Checked = true,
                };
                parentNode.Nodes.Add(deviceBusNode);

                AddPropertiesNodes(deviceBusNode, propertiesNodeChild);
            }
        }

        /// <summary>
        /// Active-device nodes start checked; only the project import path sets isIndependentNode.
        /// </summary>
        private static ProjectNodeAdapter CreateActiveDeviceNode(IDomainObject activeDevice, ProjectNodeAdapter parent, bool hasCheckedState = true, bool isIndependentNode = false)
        {
            return new ProjectNodeAdapter(parent)
            {
                Tag = activeDevice,
                NodeName = activeDevice.DefaultName(),
                Icon = DefaultImageAttribute.GetValue(activeDevice),
                HasCheckedState = hasCheckedState,
                IsIndependentNode = isIndependentNode,
                Checked = true,
            };
        }

        /// <summary>
        /// Adds a node for the PROFINET device stack beneath the communication DTM's node. Its Tag
        /// holds the parent's DTM system tag, and it is passed to SetNodeAsUnchecked right after
        /// being attached.
        /// </summary>
        private static void CreateAndAddProfinetDeviceStackProjectNode(ProjectNodeAdapter profinetCommDtmProjectNode, object icon)
        {
            var profinetDevNode = new ProjectNodeAdapter(profinetCommDtmProjectNode)
            {
                NodeName = ProjectNodeAdapterHelper.ProfinetDeviceStackNodeName,
                Icon = icon,
                HasCheckedState = true,
                DtmSystemTag = ProjectNodeAdapterHelper.ProfinetDeviceStackDtmSystemTag,
                Tag = profinetCommDtmProjectNode.DtmSystemTag
            };

            profinetCommDtmProjectNode.Nodes.Add(profinetDevNode);

            var projectNodeAdapterHelper = new ProjectNodeAdapterHelper();
            projectNodeAdapterHelper.SetNodeAsUnchecked(profinetDevNode);
        }

        /// <summary>
        /// Mirrors the DTM tree depth-first into project nodes, giving every node the same
        /// hasCheckedState.
        /// </summary>
        private static void FillNodes(bool importFlag, ProjectNodeAdapter parentProjectNode, IEnumerable<IDtmTreeNode> dtmTreeNodes, bool hasCheckedState)
        {
            foreach (var dtmTreeNode in dtmTreeNodes)
            {
                var projectNode = new ProjectNodeAdapter(parentProjectNode)
                {
                    NodeName = dtmTreeNode.Name,
                    Icon = dtmTreeNode.Icon,
                    DtmSystemTag = dtmTreeNode.DtmSystemTag,
                    HasCheckedState = hasCheckedState,
                    Tag = dtmTreeNode
                };

                // The stack node is added only on import, and only for PROFINET communication DTMs
                // whose parameters show an active device stack; the parameter string is read only
                // after the first two tests pass. It is added before the recursion below, so it
                // becomes the first child.
                if (importFlag && ControllerConfigurationHandler.IsProfinetCommunicationDevice(dtmTreeNode.DtmProxy) && ProfinetDeviceDescription.IsProfinetDeviceStackActive(dtmTreeNode.DtmProxyParametersAsString))
                {
                    CreateAndAddProfinetDeviceStackProjectNode(projectNode, dtmTreeNode.Icon);
                }

                parentProjectNode.Nodes.Add(projectNode);

                FillNodes(importFlag, projectNode, dtmTreeNode.Nodes, hasCheckedState);
            }
        }

        /// <summary>
        /// A null DTM tree yields null, which both callers treat as no bus structure. The root
        /// itself is always checkable; hasCheckedState affects only its descendants.
        /// </summary>
        private static ProjectNodeAdapter GetBusStructureNode(bool importFlag, IDtmTreeNode dtmTreeNode, ProjectNodeAdapter parentNode, bool hasCheckedState = true)
        {
            if (dtmTreeNode == null)
            {
                return null;
            }

            var busStructureNode = new ProjectNodeAdapter(parentNode)
            {
                NodeName = Properties.Resources.VCToolName,
                Nodes = new List<ProjectNodeAdapter>(),
                HasCheckedState = true,
                Icon = Properties.Resources.BusStructureIcon,
                Tag = dtmTreeNode
            };

            FillNodes(importFlag, busStructureNode, dtmTreeNode.Nodes, hasCheckedState);

            return busStructureNode;
        }

        /// <summary>
        /// Creates one checked node per ProConOS option returned for the controller; parent is null
        /// on the import path.
        /// </summary>
        private static IReadOnlyList<ProjectNodeAdapter> GetProConOsNodes(IDeviceController controller, ProjectNodeAdapter parent)
        {
            return ProConOSHandler.GetProConOsOptions(controller).Select(option =>
            new ProjectNodeAdapter(parent)
            {
                NodeName = option.DisplayName,
                HasCheckedState = true,
                Checked = true,
                Tag = option,
                Icon = option.GetIcon()
            }).ToList();
        }
    }
}
