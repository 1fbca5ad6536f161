/*
 * Represents a controller's tool-monitoring branch, with one ToolNode child per tool. The
 * constructor loads the active tools only when the tool option evaluates true for the controller.
 * After that it follows the tools service's added and deleted events, filtered to its own
 * controller. A filter flag decides whether deleted or inactive tools leave the tree or stay as
 * inactive nodes, and the show-all and show-active context commands switch it. Dropping a tool
 * template creates a tool at the first number that has no spheres, then applies the template and
 * activates the tool. Child list changes are announced through ChildNodesStructureChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Implementation.DragDrop;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.PhysicalObjectSafetyData;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Properties;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.ToolMonitoring
{
    public class ToolMonitoringNode : SafetyNodeBase, ISafetyToolMonitoringDesignator, IDropTarget
    {
        private const string IconFileName = "tool";
        private readonly ISafetyOptionProvider safetyOptionProvider;
        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;
        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;
        /// <summary>
        /// True means only active tools are shown. It starts true to match LoadToolNodes, which
        /// adds only active tools.
        /// </summary>
        private bool activeToolFilterOn;

        public ToolMonitoringNode(string controllerIdentifier)
        {
            toolsAppService = Caliburn.Micro.IoC.Get<IToolMonitoringAppServiceOptionProxy>();
            spheresAppService = Caliburn.Micro.IoC.Get<IToolMonitoringSpheresAppServiceOptionProxy>();
            safetyOptionProvider = Caliburn.Micro.IoC.Get<ISafetyOptionProvider>();
            ControllerId = controllerIdentifier;
            activeToolFilterOn = true;

            if (toolsAppService.EvaluateOption(controllerIdentifier))
            {
                LoadToolNodes();
            }

            toolsAppService.ToolAdded += OnToolAdded;
            toolsAppService.ToolDeleted += OnToolDeleted;
            // The node is locked whenever the tool option does not evaluate true for this
            // controller. OnSafetyOptionsChanged asks for the condition to be queried again.
            LockCondition = new LockCondition(obj => !toolsAppService.EvaluateOption(ControllerId), Resources.LockSafeOperationOrSafeVelocityMonitoring);
            // All three service subscriptions are removed in Dispose.
            toolsAppService.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        public event EventHandler ChildNodesStructureChanged;

        public bool CanDrop(DragDropInfo dragDropInfo)
        {
            if (!toolsAppService.EvaluateOption(ControllerId))
                return false;

            // Exactly one dragged item is accepted; a null list or several items refuse the drop.
            if (dragDropInfo.DropItems == null || dragDropInfo.DropItems.Count() > 1)
                return false;

            var draggedObject = dragDropInfo.DropItems.FirstOrDefault();
            return draggedObject != null && draggedObject.Node is SafetyToolTemplateNode species && species.ToolTemplate != null;
        }

        public void Drop(DragDropInfo dragDropInfo)
        {
            var draggedObject = dragDropInfo.DropItems.FirstOrDefault();
            if (draggedObject is null)
                return;

            if (!(draggedObject.Node is SafetyToolTemplateNode speciesNode))
                return;

            var toolTemplate = speciesNode.ToolTemplate;
            if (toolTemplate is null)
                return;

            // The checks that post error messages run only here, on the actual drop, and not in
            // CanDrop.
            if (!CheckCanApplyToolTemplateAndWarnUser(toolTemplate))
                return;

            // Steps run in this order: add the tool, rename it, apply the template, then activate
            // it.
            var nextFreeToolNumber = GetNextFreeToolNumber();

            // When every tool already has spheres, no number is free and the drop ends without a
            // message.
            if (nextFreeToolNumber.HasValue)
            {
                uint toolNumber = nextFreeToolNumber.GetValueOrDefault();
                toolsAppService.AddTool(toolNumber, ControllerId);

                if (!string.IsNullOrWhiteSpace(speciesNode.ToolName))
                {
                    toolsAppService.RenameTool(speciesNode.ToolName, toolNumber, ControllerId);
                }

                toolTemplate.ApplyTo(toolNumber, ControllerId);
                toolsAppService.SetToolActivation(true, toolNumber, ControllerId);
                // Selects this node once the drop has completed.
                Caliburn.Micro.IoC.Get<ISelectionManager>().SetSelection(this);
            }
        }

        bool CheckCanApplyToolTemplateAndWarnUser(IToolTemplateWrapper toolTemplate)
        {
            var messageService = Caliburn.Micro.IoC.Get<IMessageService>();

            // Sixteen active tools is the ceiling. With 16 already active the drop is refused and
            // an error message is appended.
            if (toolsAppService.GetActiveToolDtos(ControllerId).Count() >= 16)
            {
                messageService.AppendMessage(Resources.MaxToolCountReached, MessageLevel.Error);
                return false;
            }

            // The template's spheres must fit into the free slots. For example, a template with 3
            // spheres and only 2 free slots is refused.
            uint requestedSphereCount = (uint)toolTemplate.GetSpheres().ToList().Count;

            if (spheresAppService.CountFreeSphereSlots(ControllerId) < requestedSphereCount)
            {
                messageService.AppendMessage(Resources.NotEnoughUnusedSpheresAvailable, MessageLevel.Error);
                return false;
            }

            return true;
        }

        IEnumerable<IContextMenuCommand> CreateContextMenu()
        {
            // Without the installed package this node adds no commands of its own; Actions still
            // appends the base actions.
            if (!safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.AllSafetyOptionTypes, ControllerId))
            {
                return new List<IContextMenuCommand>();
            }

            var addToolCommand = new ContextMenuCommand(() =>
                                                        {
                                                            // This AddTool overload is given no tool number,
                                                            // unlike the one Drop uses.
                                                            toolsAppService.AddTool(ControllerId);
                                                        },
                                                        "AddNewTool",
                                                        Resources.AddNewTool,
                                                        canExecute: () => spheresAppService.CountFreeSphereSlots(ControllerId) > 0 && toolsAppService.GetActiveToolDtos(ControllerId).Count() < 16);

            var showAllToolsCommand = new ContextMenuCommand(ShowAllTools,
                                                             nameof(ShowAllTools),
                                                             Resources.ShowAllTools);

            var showOnlySelectedToolsCommand = new ContextMenuCommand(ShowOnlyActiveTools,
                                                                      nameof(ShowOnlyActiveTools),
                                                                      Resources.ShowActiveTools);

            var commands = new List<IContextMenuCommand> { addToolCommand, showAllToolsCommand, showOnlySelectedToolsCommand };
            return commands;
        }

        private uint? GetNextFreeToolNumber()
        {
            // A tool counts as free when it has no spheres. The first one in service order wins,
            // and the result is null when there is none.
            var freeTool = toolsAppService.GetToolDtos(ControllerId).FirstOrDefault(t => t.Spheres.Count < 1);
            return freeTool?.ToolNumber;
        }

        private void LoadToolNodes()
        {
            var activeToolDtos = toolsAppService.GetActiveToolDtos(ControllerId);
            if (activeToolDtos is not null)
            {
                foreach (var toolDto in activeToolDtos)
                {
                    var toolNode = new ToolNode(toolDto.ToolNumber, ControllerId, true);
                    // Nodes are added without raising ChildNodesStructureChanged, because this
                    // runs in the constructor before anyone can subscribe.
                    ChildNodes.Add(toolNode);
                }
            }
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // An option change can lock or unlock the node and change which context commands
            // appear, so both are refreshed.
            LockCondition?.RaiseRequerySuggested();
            InvokeNodeChanged(this, nameof(Actions));
        }

        private void OnToolAdded(object sender, ToolEventArgs eventArgs)
        {
            if (!eventArgs.ControllerId.Equals(ControllerId))
            {
                return;
            }

            // Cast throws if any child is not a ToolNode. A tool that is already shown, such as an
            // inactive node under show-all, is activated in place and is not duplicated.
            var toolNode = ChildNodes.Cast<ToolNode>().FirstOrDefault(node => node.ToolNumber == eventArgs.ToolNumber);

            if (toolNode is not null)
            {
                toolNode.Activate(toolNode.ToolNumber, ControllerId);
            }
            else
            {
                toolNode = new ToolNode(eventArgs.ToolNumber, eventArgs.ControllerId, true);
                ChildNodes.Add(toolNode);
                // The event is raised only when a node was added, because an in-place activation
                // leaves the child list unchanged.
                ChildNodesStructureChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        void OnToolDeleted(object sender, ToolEventArgs eventArgs)
        {
            if (!eventArgs.ControllerId.Equals(ControllerId))
            {
                return;
            }

            var node = ChildNodes.Cast<ToolNode>().FirstOrDefault(node => node.ToolNumber == eventArgs.ToolNumber);
            if (node is null)
            {
                return;
            }

            // With the filter on, the node is disposed and removed. With all tools shown it stays
            // in the tree as an inactive node.
            if (activeToolFilterOn)
            {
                node.Dispose();
                ChildNodes.Remove(node);
                ChildNodesStructureChanged?.Invoke(this, System.EventArgs.Empty);
            }
            else
            {
                node.Deactivate();
            }
        }

        private void ShowAllTools()
        {
            activeToolFilterOn = false;
            var tools = toolsAppService.GetToolDtos(ControllerId);
            // Selects the tools that have no child node yet; while the active filter is on, these
            // are the inactive tools.
            var inActiveTools = tools.Where(toolDto => ChildNodes.Cast<ToolNode>().All(node => node.ToolNumber != toolDto.ToolNumber));

            foreach (var toolDto in inActiveTools)
            {
                ChildNodes.Add(new ToolNode(toolDto.ToolNumber, ControllerId, false));
            }

            // Raised even when no node was added.
            ChildNodesStructureChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void ShowOnlyActiveTools()
        {
            activeToolFilterOn = true;
            // ToList copies the matches so that removing nodes does not alter the sequence being
            // iterated.
            var inactiveToolNodes = ChildNodes.Cast<ToolNode>().Where(node => !node.IsActive).ToList();

            foreach (var inactiveToolNode in inactiveToolNodes)
            {
                inactiveToolNode.Dispose();
                ChildNodes.Remove(inactiveToolNode);
            }

            ChildNodesStructureChanged?.Invoke(this, System.EventArgs.Empty);
        }

        public string ControllerId { get; }

        /// <summary>
        /// This node's own commands come before the base actions.
        /// </summary>
        public override IEnumerable<IContextMenuCommand> Actions => CreateContextMenu().Concat(base.Actions);

        public override ILockCondition LockCondition { get; }
        public override string Name => Resources.ToolMonitoring;
        public override uint Order => SafetyNodeOrder.ToolMonitoring.Value;
        public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached before base disposal so that the service no longer calls into
            // a disposed node.
            toolsAppService.ToolAdded -= OnToolAdded;
            toolsAppService.ToolDeleted -= OnToolDeleted;
            toolsAppService.SafetyOptionsChanged -= OnSafetyOptionsChanged;
            base.Dispose(disposing);
        }
    }
}
