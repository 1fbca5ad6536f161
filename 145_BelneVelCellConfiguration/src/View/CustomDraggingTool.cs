/*
 * Drag-and-drop tool for the cell configuration diagram that decides, during a drag, whether a
 * drop is allowed and with which effect, and that can swap controllers when a node is dropped. It
 * recognises two kinds of external payload: object descriptors from the object store clipboard,
 * which are resolved to domain objects, and device info records stored under
 * DeviceInfoDescriptorName. DoDragEnter and DoDragOver classify the payload and the part under the
 * pointer, and they set e.Effects and DropOntoEnabled together so the cursor and the drop
 * permission agree. DropOnto handles moves of nodes already in the diagram: ExecuteDropOperations
 * may replace an out-of-date controller with an unaddressed one, and otherwise the view's user
 * layout is activated.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CellConfiguration.ViewModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;
using BelneVel.AtomsServices.Interfaces.CellServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelneVel.CellConfiguration.View
{
    public class CustomDraggingTool : DraggingTool
    {
        /// <summary>
        /// Clipboard format name for device info data. DoDragOver checks this format before the
        /// object descriptor format, so a payload carrying both is handled as device info.
        /// </summary>
        public const string DeviceInfoDescriptorName = "BelneVel.DeviceInfo";

        /// <summary>
        /// Keeps the services, view and view model for every later drag event; none of them is
        /// checked for null here.
        /// </summary>
        public CustomDraggingTool(AtomsServicesInterfaces.IAtomsServices atomsServices, CellConfigurationView cellConfigurationView, CellConfigurationViewModel viewModel)
        {
            this.View = cellConfigurationView;
            this.ViewModel = viewModel;
            AtomsServices = atomsServices;
        }

        public AtomsServicesInterfaces.IAtomsServices AtomsServices { get; private set; }

        public CellConfigurationView View { get; private set; }

        public CellConfigurationViewModel ViewModel { get; private set; }

        /// <summary>
        /// Only catalog device controllers or kinematic machines reach the base drag handling;
        /// store objects that are not catalog objects, or are of another type, are refused with no
        /// effect. If the first descriptor resolves to no domain object, no effect is set and the
        /// base handler is not called. Without descriptors, the payload is read as device info, and
        /// when a node already represents that device the drop is refused and that node is
        /// selected.
        /// </summary>
        public override void DoDragEnter(DragEventArgs e)
        {
            var descriptors = this.GetDropDataObjectDescriptor(e.Data);
            if (descriptors != null)
            {
                // Only the first descriptor decides, so the other objects in a multi-object drag
                // are not inspected.
                var domainObject = this.AtomsServices.ObjectStore.ClipboardManager.GetObject(descriptors.First()) as IDomainObject;
                if (domainObject != null)
                {
                    if (!this.AtomsServices.ObjectStore.DomainObjectManager.IsCatalogObject(domainObject))
                    {
                        e.Effects = DragDropEffects.None;
                        this.DropOntoEnabled = false;
                        return;
                    }

                    if ((!(domainObject is IDeviceController)) && (!(domainObject is IKinematicMachine)))
                    {
                        e.Effects = DragDropEffects.None;
                        this.DropOntoEnabled = false;
                        return;
                    }

                    base.DoDragEnter(e);
                    return;
                }
            }
            else
            {
                var data = this.GetDropDataDeviceInfo(e.Data);
                var node = this.ExisitingNodeByDeviceInfo(data);
                if (node != null)
                {
                    e.Effects = DragDropEffects.None;
                    this.DropOntoEnabled = false;
                    this.Diagram.SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// Finds the topmost node, link or adornment at the last mouse position in model
        /// coordinates and passes it to the handler for the payload's format. Payloads in neither
        /// format fall through to the default behaviour.
        /// </summary>
        public override void DoDragOver(DragEventArgs e)
        {
            var part = this.Diagram.Panel.FindPartAt<Part>(this.Diagram.LastMousePointInModel, null, SearchLayers.Nodes | SearchLayers.Links | SearchLayers.Adornments);

            if (e.Data.GetDataPresent(DeviceInfoDescriptorName))
            {
                this.HandleDragOverOfDeviceInfo(e, part);
                return;
            }

            if (e.Data.GetDataPresent(ObjectDescriptor.DataFormatName))
            {
                this.HandleDragOverOfObjectDescriptor(e, part);
                return;
            }

            base.DoDragOver(e);
        }

        /// <summary>
        /// Returns the view model of the node at the point, or null when there is no node there or
        /// its data is not a NodeViewModel.
        /// </summary>
        public NodeViewModel FindNodeViewModel(Point point)
        {
            var node = this.FindPartAt(point, false) as Node;
            if (node == null)
            {
                return null;
            }

            return node.Data as NodeViewModel;
        }

        public Part FindPart(Point point)
        {
            return this.FindPartAt(point, false);
        }

        /// <summary>
        /// A drop with no dragged parts comes from outside the diagram and is left to the base
        /// tool. For moved nodes, ExecuteDropOperations runs first, and if it did not swap a
        /// controller the view switches to its user layout after the move.
        /// </summary>
        protected override void DropOnto(Point pt)
        {
            if ((this.DraggedParts == null) || (this.DraggedParts.Count == 0))
            {
                base.DropOnto(pt);
                return;
            }

            if (!this.ExecuteDropOperations(pt))
            {
                this.View.ActivateUserLayout();
            }
        }

        /// <summary>
        /// Swaps an out-of-date controller for another one when its node is dropped onto that
        /// controller's node. The target is the first node or link at the drop point that is not
        /// selected, which excludes the dragged parts. The target must have no base address, a
        /// non-null identifier not starting with "S-", and the same controller type. For example,
        /// an out-of-date controller with address A and identifier X dropped on an empty-address
        /// controller of the same type passes A and X to the target and is then deleted. Only the
        /// first match is processed.
        /// </summary>
        private bool ExecuteDropOperations(Point pt)
        {
            // A drop into a group never swaps anything.
            if (this.CurrentPart is Group)
            {
                return false;
            }

            foreach (var node in this.DraggedParts.Keys.OfType<Node>())
            {
                var controllerNode = node.Data as DeviceControllerNodeViewModel;
                if (controllerNode != null)
                {
                    var currentDevice = controllerNode.DeviceController;

                    var replacementNode = this.Diagram.Panel.FindElementsAt<Part>(pt, Part.FindAncestor<Part>, p => !this.Diagram.SelectedParts.Contains(p), SearchLayers.Nodes | SearchLayers.Links).FirstOrDefault() as Node;
                    if (currentDevice.IsOutOfDate && replacementNode != null && (replacementNode.Data is DeviceControllerNodeViewModel))
                    {
                        var newDevice = (replacementNode.Data as DeviceControllerNodeViewModel).DeviceController;
                        if (string.IsNullOrEmpty(newDevice.BaseAddress) && newDevice.Identifier != null && !newDevice.Identifier.StartsWith("S-") && currentDevice.ControllerType == newDevice.ControllerType)
                        {
                            // Copying the address and identifier and deleting the old controller
                            // run inside one store transaction; EndUpdate is reached only on this
                            // path, before the using block disposes the transaction.
                            using (var trans = new BelneVel.AtomsServices.OsTrans(this.AtomsServices.ObjectStore, "Link OnlineDeviceController"))
                            {
                                newDevice.BaseAddress = currentDevice.BaseAddress;
                                newDevice.Identifier = currentDevice.Identifier;

                                //delete 'old' controller
                                this.AtomsServices.GetService<BelneVel.AtomsServices.Interfaces.ICommandProvider>().GetCommand<BelneVel.AtomsServices.Commands.IDeleteDeviceControllerCommand>().Execute(currentDevice);

                                trans.EndUpdate();

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when any active device of the controller is a robot kinematic machine. It is used
        /// so that a robot cannot be linked to a controller that already has one.
        /// </summary>
        private bool ControllerHasAlreadyAttachedRobots(IDeviceController controller)
        {
            return controller.ActiveDevices.OfType<IKinematicMachine>().Any(kinematic => kinematic.IsRobot);
        }

        /// <summary>
        /// Returns the first controller node whose domain object has the same base address and
        /// identifier as the device info, comparing the strings by value, or null when no node
        /// matches.
        /// </summary>
        private Node ExisitingNodeByDeviceInfo(BelneVel.Contracts.DeviceInfoService.DeviceInfo deviceInfo)
        {
            foreach (Node node in this.Diagram.Nodes)
            {
                var deviceControllerNodeViewModel = node.Data as DeviceControllerNodeViewModel;
                if (deviceControllerNodeViewModel != null)
                {
                    var DomainObject = deviceControllerNodeViewModel.DomainObject as IDeviceController;
                    if (DomainObject != null)
                    {
                        if (DomainObject.BaseAddress == deviceInfo?.BaseAddress)
                        {
                            if (DomainObject.Identifier == deviceInfo?.Id)
                            {
                                return node;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the device info payload. A null data object throws; a missing format, a payload of
        /// another type, or any exception while reading returns null.
        /// </summary>
        private BelneVel.Contracts.DeviceInfoService.FullDeviceInfo GetDropDataDeviceInfo(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            try
            {
                if (dataObject.GetDataPresent(DeviceInfoDescriptorName))
                {
                     return dataObject.GetData(DeviceInfoDescriptorName) as BelneVel.Contracts.DeviceInfoService.FullDeviceInfo;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Accepts descriptors either as a typed array or as a plain object array, which is copied
        /// into an ObjectDescriptor array. If an element is not an ObjectDescriptor the copy throws
        /// and, like any other read failure, returns null; a missing format also returns null.
        /// </summary>
        private IEnumerable<ObjectDescriptor> GetDropDataObjectDescriptor(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            try
            {
                if (dataObject.GetDataPresent(ObjectDescriptor.DataFormatName))
                {
                    object data = dataObject.GetData(ObjectDescriptor.DataFormatName);

                    var descriptors = data as ObjectDescriptor[];
                    if (descriptors != null)
                    {
                        return descriptors;
                    }

                    var dataArray = data as object[];
                    if (dataArray != null)
                    {
                        // Got a serialized Array => transform to OD[]
                        return new System.Collections.ArrayList(dataArray).ToArray(typeof(ObjectDescriptor)) as ObjectDescriptor[];
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Starts from an allowed move, which stays in force over empty canvas or a link. Over a
        /// controller node, a link is offered only when the controller is current, has no base
        /// address, and has an identifier not starting with "S-". Out-of-date controllers,
        /// addressed controllers and every other kind of node refuse the drop.
        /// </summary>
        private void HandleDragOverOfDeviceInfo(DragEventArgs e, Part overPart)
        {
            this.DropOntoEnabled = true;
            e.Effects = DragDropEffects.Move;

            if (overPart is Node)
            {
                var node = overPart as Node;
                var deviceControllerNodeViewModel = node.Data as DeviceControllerNodeViewModel;

                if (deviceControllerNodeViewModel != null)
                {
                    var device = deviceControllerNodeViewModel.DeviceController;
                    if (device.IsOutOfDate)
                    {
                        e.Effects = DragDropEffects.None;
                        this.DropOntoEnabled = false;
                    }
                    else if (string.IsNullOrEmpty(device.BaseAddress) && !string.IsNullOrEmpty(device.Identifier) && (!device.Identifier.StartsWith("S-")))
                    {
                        e.Effects = DragDropEffects.Link;
                    }
                    else
                    {
                        this.DropOntoEnabled = false;
                        e.Effects = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                    this.DropOntoEnabled = false;
                }
            }

            // Wherever the pointer is, a device that a node already shows refuses the drop, which
            // overrides any effect chosen above.
            var data = this.GetDropDataDeviceInfo(e.Data);
            if (data != null)
            {
                if (this.ExisitingNodeByDeviceInfo(data) != null)
                {
                    e.Effects = DragDropEffects.None;
                    this.DropOntoEnabled = false;
                }
            }

            // Stops the routed event here, so the effect chosen above is the one reported for this
            // drag-over.
            e.Handled = true;
        }

        /// <summary>
        /// Starts from an allowed move. If the descriptors cannot be read, the method returns early
        /// with the move still allowed and the event not marked handled. Over a node, non-catalog
        /// objects are refused; otherwise the dropped type and the kind of node choose Link, None,
        /// or keep Move. Over empty space or a link, only catalog controllers and kinematic
        /// machines keep the move.
        /// </summary>
        private void HandleDragOverOfObjectDescriptor(DragEventArgs e, Part overPart)
        {
            this.DropOntoEnabled = true;
            e.Effects = DragDropEffects.Move;

            var descriptors = this.GetDropDataObjectDescriptor(e.Data);
            if (descriptors == null)
            {
                return;
            }

            var domainObject = this.AtomsServices.ObjectStore.ClipboardManager.GetObject(descriptors.First()) as IDomainObject;

            if (overPart is Node)
            {
                var node = overPart as Node;
                if (!this.AtomsServices.ObjectStore.DomainObjectManager.IsCatalogObject(domainObject))
                {
                    this.DropOntoEnabled = false;
                    e.Effects = DragDropEffects.None;
                }
                else if (domainObject is IOnlineDeviceController)  // OnlineController dropped
                {
                    if (node.Data is DeviceControllerNodeViewModel)
                    {
                        e.Effects = DragDropEffects.Link;
                    }
                    else if (node.Data is KinematicMachineNodeViewModel)
                    {
                        this.DropOntoEnabled = false;
                        e.Effects = DragDropEffects.None;
                    }
                }
                else if (domainObject is IDeviceController)  // (Known,New)DeviceController dropped
                {
                    if (node.Data is DeviceControllerNodeViewModel || node.Data is KinematicMachineNodeViewModel)
                    {
                        e.Effects = DragDropEffects.None;
                        this.DropOntoEnabled = false;
                    }
                }
                else // (Known,New)KinematicMachine
                {
                    IKinematicMachine kinematicMachine = domainObject as IKinematicMachine;
                    if (kinematicMachine != null)
                    {
                        // A robot links only to a current controller that has no robot yet, so a
                        // second robot on the same controller is refused.
                        if (node.Data is DeviceControllerNodeViewModel && kinematicMachine.IsRobot) // Robot dropped on controller node
                        {
                            var model = node.Data as DeviceControllerNodeViewModel;
                            if (!model.DeviceController.IsOutOfDate && !ControllerHasAlreadyAttachedRobots(model.DeviceController))
                            {
                                e.Effects = DragDropEffects.Link;
                            }
                            else
                            {
                                this.DropOntoEnabled = false;
                                e.Effects = DragDropEffects.None;
                            }
                        }
                        else if (node.Data is DeviceControllerNodeViewModel && (!kinematicMachine.IsRobot)) // Non-robot kinematic dropped on controller node
                        {
                            if (!(node.Data as DeviceControllerNodeViewModel).DeviceController.IsOutOfDate)
                            {
                                e.Effects = DragDropEffects.Link;
                            }
                            else
                            {
                                this.DropOntoEnabled = false;
                                e.Effects = DragDropEffects.None;
                            }
                        }
                        else if (node.Data is KinematicMachineNodeViewModel)
                        {
                            this.DropOntoEnabled = false;
                            e.Effects = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        // Objects that are neither controllers nor kinematic machines are refused
                        // on every node.
                        this.DropOntoEnabled = false;
                        e.Effects = DragDropEffects.None;
                    }
                }
            }
            else
            {
                if (!this.AtomsServices.ObjectStore.DomainObjectManager.IsCatalogObject(domainObject))
                {
                    this.DropOntoEnabled = false;
                    e.Effects = DragDropEffects.None;
                }
                else if ((!(domainObject is IDeviceController)) && (!(domainObject is IKinematicMachine)))
                {
                    this.DropOntoEnabled = false;
                    e.Effects = DragDropEffects.None;
                }
            }

            e.Handled = true;
        }
    }
}
