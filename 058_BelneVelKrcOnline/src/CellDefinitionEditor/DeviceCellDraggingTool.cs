/*
 * Handles drag and drop in the cell diagram for two kinds of drag: device info dragged in from
 * outside under the "BelneVel.DeviceInfo" data format, and controller nodes moved between cells
 * inside the diagram. The drag-enter and drag-over handlers show a move effect only when that
 * format is present. DoDrop stores the dropped info in DroppedDeviceInfo. DropOnto treats a
 * non-null value as an external drop and clears it afterwards. Both paths find the cell group
 * under the drop point and pass the change to the view model. The base tool finishes the drop only
 * when that step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Northwoods.GoXam;
using Northwoods.GoXam.Tool;

using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.CellDefinitionEditor.ViewModel;

namespace BelneVel.KrcOnline.CellDefinitionEditor
{
    public class DeviceCellDraggingTool : DraggingTool
    {
        /// <summary>
        /// Diagram.Model must be an OnlineCellDefinitionViewModel; any other model makes this cast
        /// throw.
        /// </summary>
        private OnlineCellDefinitionViewModel ViewModel => (OnlineCellDefinitionViewModel) Diagram.Model;

        /// <summary>
        /// Set by DoDrop and cleared by DropOnto after an external drop; null means the drop moves
        /// nodes already in the diagram.
        /// </summary>
        public FullDeviceInfo DroppedDeviceInfo { get; private set; }

        public override void DoDragEnter(DragEventArgs e)
        {
            if (DeviceInfoWasDragged(e))
            {
                e.Effects = DragDropEffects.Move;
                DropOntoEnabled = false;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                DropOntoEnabled = false;
            }

            e.Handled = true;
        }

        public override void DoDragOver(DragEventArgs e)
        {
            if (DeviceInfoWasDragged(e))
            {
                e.Effects = DragDropEffects.Move;
                DropOntoEnabled = false;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                DropOntoEnabled = false;
            }

            e.Handled = true;
        }

        public override void DoDrop(DragEventArgs e)
        {
            // Without the device info format the drop is abandoned: any stale info is cleared and
            // the base tool never runs.
            if (! DeviceInfoWasDragged(e))
            {
                DroppedDeviceInfo = null;
                return;
            }

            DroppedDeviceInfo = GetDeviceInfoFromDropData(e.Data);

            base.DoDrop(e);
        }

        public override bool IsValidMember(Group group, Node node)
        {
            // Cell groups are never accepted as members of another group, so cells cannot be
            // nested inside cells.
            if (node.Data is CellNodeViewModel)
            {
                return false;
            }

            return base.IsValidMember(group, node);
        }

        /// <summary>
        /// Returns the first diagram node whose controller data has device info equal to the given
        /// one, or null when none matches; non-controller nodes are skipped.
        /// </summary>
        internal Node ExisitingNodeByDeviceInfo(FullDeviceInfo deviceInfo)
        {
            foreach (var node in Diagram.Nodes)
            {
                var controller = node.Data as ControllerNodeViewModel;
                if (controller != null && Equals(controller.DeviceInfo, deviceInfo))
                {
                    return node;
                }
            }

            return null;
        }

        protected override void DropOnto(Point pt)
        {
            // Selected parts are left out of the hit test so the dragged parts are not found under
            // their own drop point.
            Part dropDestination = Diagram
                .Panel.FindElementsAt<Part>(pt, Part.FindAncestor<Part>, p => !Diagram.SelectedParts.Contains(p), SearchLayers.Parts)
                .FirstOrDefault();

            var destinationCell = GetDestinationCell(dropDestination);

            if (DroppedDeviceInfo != null)
            {
                var success = DoExternalDrop(destinationCell);
                DroppedDeviceInfo = null;
                if (success)
                {
                    base.DropOnto(pt);
                }
            }
            else
            {
                // all selected nodes are nodes of devices
                if (! Diagram.SelectedParts.OfType<Node>().All(n => n.Data is ControllerNodeViewModel))
                {
                    // A mixed selection, such as a cell group together with controllers, cancels
                    // the whole drop.
                    return;
                }

                List<ControllerNodeViewModel> controllers = Diagram.SelectedParts
                    .OfType<Node>()
                    .Where(n => n.Data is ControllerNodeViewModel)
                    .Select(n => n.Data as ControllerNodeViewModel)
                    .ToList();

                // With no selected nodes at all, the drop goes straight to the base tool.
                if (!controllers.Any())
                {
                    base.DropOnto(pt);
                    return;
                }

                // all dragged controller node are already in this cell
                if (controllers.All(node => destinationCell != null &&
                                            node.DeviceInfo.CellId.Equals(((CellNodeViewModel) destinationCell.Data).CellId)))
                {
                    return;
                }

                // Reached when some controller is outside the destination cell, or when no cell
                // lies under the point, in which case null is passed. Example: controllers from
                // cells "A" and "B" dropped onto cell "A" both go to AddNodes, while two from "A"
                // would have returned above.
                if (ViewModel.AddNodes(controllers, destinationCell?.Data as CellNodeViewModel))
                {
                    base.DropOnto(pt);
                }
            }
        }

        /// <summary>
        /// Maps the part under the pointer to a cell group: a group is used as is, a node gives its
        /// first containing group, and empty space gives null.
        /// </summary>
        private static Group GetDestinationCell(Part dropDestination)
        {
            if (dropDestination is Group)
            {
                return dropDestination as Group;
            }

            if (dropDestination is Node)
            {
                return ((Node) dropDestination).ContainingGroups.FirstOrDefault();
            }

            return null;
        }

        private bool DeviceInfoWasDragged(DragEventArgs e)
        {
            return e.Data.GetDataPresent("BelneVel.DeviceInfo");
        }

        private bool DoExternalDrop(Group targetGroup)
        {
            // External drops need a cell group under the pointer; empty space or a non-cell group
            // fails, and the base tool is then not called.
            if (targetGroup == null)
            {
                return false;
            }

            CellNodeViewModel cell = targetGroup.Data as CellNodeViewModel;
            if (cell == null || DroppedDeviceInfo == null)
            {
                return false;
            }

            ViewModel.MoveControllerToCell(DroppedDeviceInfo, cell);

            return true;
        }

        /// <summary>
        /// Returns null for missing data, a missing format, a payload that is not a FullDeviceInfo,
        /// or any exception thrown while reading the data.
        /// </summary>
        private FullDeviceInfo GetDeviceInfoFromDropData(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                return null;
            }

            try
            {
                if (dataObject.GetDataPresent("BelneVel.DeviceInfo"))
                {
                    return dataObject.GetData("BelneVel.DeviceInfo") as FullDeviceInfo;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
    }
}
