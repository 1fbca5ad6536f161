/*
 * Represents one monitored tool in the tree, identified by tool number and controller. While
 * active, the node holds a ToolComponentAdapter whose component supplies the node's VisualObject.
 * Deactivate clears the visual but keeps the adapter, which is released by the next Activate or by
 * Dispose. The name has the form "number: tool name" and is refreshed by name-change events for
 * this tool. Dropping a tool template here applies it to this existing tool number and activates
 * the tool, after sphere-limit checks.
 */
using System;
using System.Linq;
using LanviTix.CellDiagram.Implementation.DragDrop;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.PhysicalObjectSafetyData;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using TelveVo.Create3D;
using LanviTix.SafetyConfiguration._3D.Tools;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.ToolMonitoring
{
    public sealed class ToolNode : SafetyNodeBase, ISafetyToolDesignator, IDropTarget
    {
        private const string IconFileName = "tool";
        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;

        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;
        private ToolComponentAdapter tool3dAdapter;

        public ToolNode(uint toolNumber, string controllerId, bool active)
        {
            ToolNumber = toolNumber;
            ControllerId = controllerId;
            IsActive = active;
            toolsAppService = Caliburn.Micro.IoC.Get<IToolMonitoringAppServiceOptionProxy>();
            spheresAppService = Caliburn.Micro.IoC.Get<IToolMonitoringSpheresAppServiceOptionProxy>();

            var toolDto = toolsAppService.GetToolDto(toolNumber, controllerId);
            // For example, tool 3 named "Gripper" appears as "3: Gripper".
            Name = $"{toolNumber}: {toolDto.Name}";

            if (active)
            {
                Activate(toolNumber, ControllerId);
            }

            // The event fires for every tool, so the handler filters by controller and tool
            // number.
            toolsAppService.ToolNameChanged += ToolsAppServiceToolsNameChanged;
        }

        public bool CanDrop(DragDropInfo dragDropInfo)
        {
            if (!toolsAppService.EvaluateOption(ControllerId))
                return false;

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

            if (!CheckCanApplyToolTemplateAndWarnUser(toolTemplate))
                return;

            // A blank or whitespace template tool name leaves the current name unchanged.
            if (!string.IsNullOrWhiteSpace(speciesNode.ToolName))
            {
                toolsAppService.RenameTool(speciesNode.ToolName, ToolNumber, ControllerId);
            }

            // No free-number search is needed here: the template goes onto this node's own tool
            // number.
            toolTemplate.ApplyTo(ToolNumber, ControllerId);
            toolsAppService.SetToolActivation(true, ToolNumber, ControllerId);
            Caliburn.Micro.IoC.Get<ISelectionManager>().SetSelection(this);
        }

        public uint ToolNumber { get; }
        public string ControllerId { get; }
        public bool IsActive { get; private set; }

        /// <summary>
        /// Tool 1 never shows the remove icon. Other tools show it only while they have a visual
        /// object, that is, after Activate and before Deactivate.
        /// </summary>
        public override bool IsRemoveIconVisible => ToolNumber != 1 && VisualObject is not null;

        public override string Name { get; protected set; }
        /// <summary>
        /// Using the tool number as the order sorts tools numerically in the tree.
        /// </summary>
        public override uint Order => ToolNumber;
        public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

        /// <summary>
        /// The caller supplies the tool number and controller; OnToolAdded in the parent passes
        /// this node's own values.
        /// </summary>
        public void Activate(uint toolNumber, string controllerId)
        {
            IsActive = true;

            // Each call disposes the previous adapter and creates a new one; the latest is
            // disposed in Dispose.
            tool3dAdapter?.Dispose();
            tool3dAdapter = new ToolComponentAdapter(toolNumber, controllerId);
            this.VisualObject = tool3dAdapter.ToolComponent.VisualObject;

            InvokeNodeChanged(this, nameof(VisualObject));
        }

        public void Deactivate()
        {
            IsActive = false;
            // Only the visual is cleared here; the adapter stays alive until the next Activate or
            // Dispose.
            VisualObject = null;
            InvokeNodeChanged(this, nameof(VisualObject));
        }

        protected override void Dispose(bool disposing)
        {
            toolsAppService.ToolNameChanged -= ToolsAppServiceToolsNameChanged;
            tool3dAdapter?.Dispose();
            base.Dispose(disposing);
        }

        private bool CheckCanApplyToolTemplateAndWarnUser(IToolTemplateWrapper toolTemplate)
        {
            uint requestedSphereCount = (uint)toolTemplate.GetSpheres().ToList().Count;

            // Two limits apply: the template may not exceed the per-tool sphere maximum, and there
            // must be enough free slots. For example, 4 spheres against a maximum of 3 is refused
            // even with 10 free slots. No active-tool count is checked, because this tool already
            // exists.
            if (requestedSphereCount > spheresAppService.MaxSpheresPerTool(ControllerId) ||
                spheresAppService.CountFreeSphereSlots(ControllerId) < requestedSphereCount)
            {
                Caliburn.Micro.IoC.Get<IMessageService>().AppendMessage(Resources.NotEnoughUnusedSpheresAvailable, MessageLevel.Error);
                return false;
            }

            return true;
        }

        private void ToolsAppServiceToolsNameChanged(object sender, ToolEventArgs e)
        {
            if (!ControllerId.Equals(e.ControllerId) || !ToolNumber.Equals(e.ToolNumber))
            {
                return;
            }

            // The new name is read from the sender, so events sent by any other type are ignored.
            if (sender is not ISafetyToolDtoWithValueObjects toolDto)
            {
                return;
            }

            Name = $"{ToolNumber}: {toolDto.Name}";
            InvokeNodeChanged(this, nameof(Name));
        }
    }
}
