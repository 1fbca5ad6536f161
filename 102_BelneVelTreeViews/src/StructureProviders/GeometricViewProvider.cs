/*
 * Handles copy, link and move by drag and drop in the geometric tree, where physical objects hang
 * off frame references or the root node. The Can methods decide whether a drop is allowed. Copy
 * and Move run those checks again, detach the store-change handler, and call the target node's Add
 * or Move inside a transaction that is rolled back and logged on error. MoveOrAddPhysicalObjects
 * adds catalog objects through AddPhysicalObjectToCellCommand, reparents the nodes remembered by
 * GetDragData, or builds a kinematic machine from a dropped reference for the parent's controller.
 * While the handler is attached, the whole tree is refreshed when a geometric state, a physical
 * object or the undefined-object property changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.GeometricView;
using GeometricRootNode = BelneVel.TreeViews.Nodes.GeometricView.GeometricRootNode;

namespace BelneVel.TreeViews.StructureProviders
{
    class GeometricViewProvider : LandaliaTreeBaseViewProvider
    {
        /// <summary>
        /// Holds the service once resolved. It stays null until the ToolBaseManagement getter first
        /// finds the service.
        /// </summary>
        private IToolBaseManagement toolBaseManagement;
        /// <summary>
        /// Tags from the last GetDragData call. A non-null value tells MoveOrAddPhysicalObjects
        /// that the drop came from this tree. It is cleared after every such call.
        /// </summary>
        private object[] dragData;

        public GeometricViewProvider()
        {
            // Two overlay images, the robot-tools and robot-bases resources, are registered under
            // fixed string keys.
            this.OverlayImageList.Images.Add("398ECBDC-0047-4BEA-948C-4C30D699B34F", Resources.TreeRobotToolsOverlay);
            this.OverlayImageList.Images.Add("00199886-3C79-48F6-A6B5-F55F0649680D", Resources.TreeRobotBasesOverlay);
        }

        public IToolBaseManagement ToolBaseManagement
        {
            // The lookup runs again on each access until it returns a non-null service. After that
            // the cached value is used.
            get { return this.toolBaseManagement ?? (this.toolBaseManagement = this.GetService<IToolBaseManagement>(false)); }
        }

        /// <summary>
        /// Copy is allowed only with Add mode, onto the root node or a node whose object is a frame
        /// reference, and only when the data is a device-info or kinematic-machine-reference
        /// format. Dropped objects must be physical objects from the catalog.
        /// </summary>
        public override bool CanCopy(System.Windows.Forms.IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (target == null || mode != InsertMode.Add || !(target is GeometricRootNode) && !(target.Object is IFrameReference))
            {
                return false;
            }

            if (!HardwareViewProvider.KnownDataFormatIsPresent(dataObject))
            {
                return false;
            }

            var objectDescriptors = this.ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (objectDescriptors != null)
            {
                foreach (var objectDescriptor in objectDescriptors)
                {
                    var dataObj = this.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject;

                    // A descriptor that does not resolve to a physical object, including one that
                    // resolves to null, blocks the copy.
                    if (!(dataObj is IPhysicalObject))
                    {
                        return false;
                    }

                    if (!this.ObjectStore.DomainObjectManager.IsCatalogObject(dataObj))
                    {
                        return false;
                    }

                    // A robot cannot be copied onto a place whose kinematic machine is already a
                    // robot or an axis group. See CanCopyPhyiscalObjectOnRobot.
                    return this.CanCopyPhyiscalObjectOnRobot(dataObj as IPhysicalObject, target);
                }

                return true;
            }

            // Without descriptors the target node decides, checking insertion at index 0.
            return target.CanAdd(dataObject, 0);
        }

        /// <summary>
        /// With descriptors, every dropped object must be a frame or TCP reference that is not yet
        /// linked. Frame references need a null GeometricFrame and TCP references a null Tcp. If
        /// all pass, a physical-object target is accepted unless it is a robot or one of the
        /// excluded node types. All other cases fall through to the base check.
        /// </summary>
        public override bool CanLink(System.Windows.Forms.IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            var objectDescriptors = this.ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (objectDescriptors != null)
            {
                if (mode != InsertMode.Add)
                {
                    return false;
                }

                foreach (var objectDescriptor in objectDescriptors)
                {
                    var frameTcpBaseReference = this.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IFrameTcpBaseReference;

                    if (frameTcpBaseReference == null)
                    {
                        return false;
                    }

                    if (frameTcpBaseReference is IFrameReference
                        && (frameTcpBaseReference as IFrameReference).GeometricFrame != null)
                    {
                        return false;
                    }

                    if (frameTcpBaseReference is ITcpReference)
                    {
                        if ((frameTcpBaseReference as ITcpReference).Tcp != null)
                        {
                            return false;
                        }

                        // A TCP reference may be linked onto a physical-object node only when that
                        // node's parent frame is a flange base.
                        if (target is PhysicalObjectNode)
                        {
                            var node = target as PhysicalObjectNode;

                            if (node.GeometricState == null || node.GeometricState.ParentFrame == null ||
                                !this.ToolBaseManagement.IsFlangeBase(node.GeometricState.ParentFrame.GeometricFrame))
                            {
                                return false;
                            }
                        }
                    }
                }
                
                // A null target skips these type checks and reaches the base check.
                if (target != null)
                {
                    if (target is RobotBasesNode)
                    {
                        return false;
                    }

                    if (target is RobotToolsNode)
                    {
                        return false;
                    }

                    if (target is RobotToolBaseNode)
                    {
                        return false;
                    }

                    if (target is FrameReferenceNode
                        || target is TcpNode)
                    {
                        return false;
                    }

                    // Robot machines are refused here, even though IKinematicMachine objects would
                    // otherwise pass the physical-object test below.
                    if (target.Object is IKinematicMachine && (target.Object as IKinematicMachine).IsRobot)
                    {
                        return false;
                    }

                    if (target.Object is IPhysicalObject)
                    {
                        return true;
                    }
                }
            } 

            return base.CanLink(dataObject, target, mode);
        }

        /// <summary>
        /// Move needs descriptors, a target and Add mode. Folder targets and the root node leave
        /// the decision to the node. Any other target must hold a frame reference whose frame is a
        /// flange base.
        /// </summary>
        public override bool CanMove(System.Windows.Forms.IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            var objectDescriptors = this.ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (objectDescriptors == null || target == null || mode != InsertMode.Add)
            {
                return false;
            }

            if (target is FolderNode)
            {
                return target.CanMove(dataObject);
            }

            var frameReference = target.Object as IFrameReference;

            // A null frameReference on a non-root target is rejected here. This keeps the later
            // use of frameReference in the loop non-null.
            if (!(target is GeometricRootNode) && (frameReference == null || frameReference.GeometricFrame == null || !this.ToolBaseManagement.IsFlangeBase(frameReference.GeometricFrame)))
            {
                return false;
            }

            if (target is GeometricRootNode)
            {
                return target.CanMove(dataObject);
            }

            // A FrameReferenceNode that passes the flange-base test leaves the decision to the
            // node.
            if (target is FrameReferenceNode)
            {
                return target.CanMove(dataObject);
            }

            // For any other flange target, each dropped object must be a project (not catalog)
            // physical object, and the command must accept the frame as its parent.
            foreach (var objectDescriptor in objectDescriptors)
            {
                var physicalObject = this.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject as IPhysicalObject;

                if (physicalObject == null)
                {
                    return false;
                }

                if (!this.ObjectStore.DomainObjectManager.IsProjectObject(physicalObject))
                {
                    return false;
                }

                if (!AddPhysicalObjectToCellCommand.IsValidParentFrame(frameReference, physicalObject))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Copy(System.Windows.Forms.IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (!this.CanCopy(dataObject, target, mode))
            {
                return false;
            }

            // The handler is detached so the store changes made by the node's Add do not each
            // refresh the tree during the transaction. It is attached again at the end, whether or
            // not the add succeeded.
            this.RegisterEvents(false);

            var success = false;
            var isInTransaction = false;
            try
            {
                // StartTransactionIf returns whether a transaction was started here. Commit and
                // rollback get this flag so that an outer transaction is left alone.
                isInTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Add PhysicalObjects");

                // Appends at the end of the target's children.
                target.Add(dataObject, target.Count);

                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(isInTransaction);

                success = true;
            }
            catch (Exception ex)
            {
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(isInTransaction);
                DebugLogger.WriteError(ex);
            }

            // Each dropped physical object is scrolled into view under the target. This also
            // happens after a failed add.
            var objectDescriptors = this.ObjectStore.ClipboardManager.GetDropData(dataObject);

            if (objectDescriptors != null)
            {
                foreach (var objectDescriptor in objectDescriptors)
                {
                    var physicalObject = this.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IPhysicalObject;
                    if (physicalObject != null)
                    {
                        this.Control.EnsureVisible(target.Object, physicalObject);
                    }
                }
            }

            this.RegisterEvents(true);

            return success;
        }

        public override System.Windows.Forms.IDataObject GetDragData(object[] tags)
        {
            // Remembered so a later drop onto this tree can be handled as a reparenting of these
            // nodes rather than an add.
            this.dragData = tags;

            return base.GetDragData(tags);
        }

        public override bool IsLeaf(NodeObject nodeObj)
        {
            // Every node is shown as able to have children.
            return false;
        }

        public override bool Move(System.Windows.Forms.IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (!this.CanMove(dataObject, target, mode))
            {
                return false;
            }

            this.RegisterEvents(false);

            var success = false;
            var isInTransaction = false;
            try
            {
                isInTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Move in GeometricTree");

                // Unlike Copy, which uses target.Count, the index passed here is target.Count - 1.
                target.Move(dataObject, target.Count - 1);

                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(isInTransaction);

                success = true;
            }
            catch (Exception ex)
            {
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(isInTransaction);
                DebugLogger.WriteError(ex);
            }

            this.RegisterEvents(true);

            return success;
        }

        public override void OnRootChanged()
        {
            // Events are attached while a solution is open and detached otherwise.
            this.RegisterEvents(this.ObjectStore.Solution.IsOpen);
        }
        
        /// <summary>
        /// Adds each physical object (only catalog ones when mustBeCatalogObject is true) to the
        /// cell at a zero offset and selects the last one added. If the command throws
        /// InvalidOperationException with the given parent frame, the error is logged and the
        /// object is added again with no parent frame. Returns the last added object, or null if
        /// nothing was added.
        /// </summary>
        private IPhysicalObject AddPhysicalObjectsToCell(IEnumerable<IPhysicalObject> physicalObjects, IFrameReference parentFrameReference, bool mustBeCatalogObject)
        {
            IPhysicalObject addedPhysicalObject = null;

            foreach (var physicalObject in physicalObjects)
            {
                if (!mustBeCatalogObject || this.ObjectStore.DomainObjectManager.IsCatalogObject(physicalObject))
                {
                    var cmd = new AddPhysicalObjectToCellCommand(this.ObjectStore, physicalObject, parentFrameReference, Atoms.Kinematic.Frame.Zero, this.RootNode.Cell);

                    try
                    {
                        cmd.Execute();
                    }
                    catch (InvalidOperationException ex)
                    {
                        DebugLogger.WriteError(ex);
                        cmd = new AddPhysicalObjectToCellCommand(this.ObjectStore, physicalObject, null, Atoms.Kinematic.Frame.Zero, this.RootNode.Cell);
                        cmd.Execute();
                    }

                    // Only the last added object is kept, so with several objects the earlier ones
                    // are not returned.
                    addedPhysicalObject = cmd.PhysicalObject;
                }
            }

            if (addedPhysicalObject != null)
            {
                // Kinematic Machines can only be selected if they are in the tree or have an image index.
                // Therefore we need a workaround when adding to the cell.
                if (UIFramework.SelectedObject == addedPhysicalObject)
                {
                    // Clearing the selection first makes the next assignment a change from a
                    // different value.
                    UIFramework.SelectedObject = AtomsDeleteUICommand.EmptySelection;
                }

                UIFramework.SelectedObject = addedPhysicalObject;
            }

            return addedPhysicalObject;
        }

        internal override LandaliaTreeBaseRootNode CreateRootNode(IProject project)
        {
            return new GeometricRootNode(this, project);
        }

        /// <summary>
        /// Picks one of three paths. If any clipboard object is from the catalog, the catalog
        /// objects are added to the cell. Otherwise, if a drag from this tree is pending, the
        /// dragged nodes are reparented. Otherwise a dropped kinematic-machine reference is
        /// instantiated. The root is refreshed only on success, and the pending drag data is always
        /// cleared.
        /// </summary>
        internal IEnumerable<IPhysicalObject> MoveOrAddPhysicalObjects(IFrameReference parentFrameReference, System.Windows.Forms.IDataObject dataObject, int index)
        {
            var physicalObjects = this.GetClipboardData<IPhysicalObject>(dataObject).Where(physicalObject => physicalObject != null).ToList();

            var success = false;
            IList<IPhysicalObject> result = new List<IPhysicalObject>();

            if (physicalObjects.Any(p => this.ObjectStore.DomainObjectManager.IsCatalogObject(p)))
            {
                // We got the root from the catalog and have to add it.
                result = new List<IPhysicalObject> { this.AddPhysicalObjectsToCell(physicalObjects, parentFrameReference, true) };
                success = true;
            }
            else if (this.dragData != null)
            {
                success = this.MoveDraggedObject(parentFrameReference, this.dragData);
                // The returned list holds the clipboard objects, even if no dragged node was
                // moved.
                result = physicalObjects;
            }
            else if (this.AddKinematicMachineVariantReference(parentFrameReference, dataObject))
            {
                // The machine added on this path is not put into the returned list, so the result
                // is empty.
                success = true;
            }

            this.dragData = null;

            if (success)
            {
                this.RootNode.RefreshNode(true);
            }

            return result;
        }
        
        /// <summary>
        /// Returns false when there is no reference in the data, when the parent frame has no
        /// kinematic machine with a controller, or when no variant yields a machine. Otherwise the
        /// new machine is added under the parent frame and registered with the controller.
        /// </summary>
        private bool AddKinematicMachineVariantReference(IFrameReference parentFrameReference, System.Windows.Forms.IDataObject dataObject)
        {
            var reference = this.RootNode.GetObjectFromDataObject<IKinematicMachineReference>(dataObject, KinematicMachineReferenceDescriptiorName);

            if (reference == null)
            {
                return false;
            }

            var controller = parentFrameReference != null ? parentFrameReference.GetParentKinematicMachine()?.Controller : null;

            if (controller == null)
            {
                return false;
            }

            // The variant matching the controller's generation, firmware type, firmware version
            // and voltage exactly is preferred. If there is none, the reference's first variant is
            // used.
            var variant = reference.GetVariant(controller.GetControllerGenerationType(), controller.GetControllerFirmwareType(), controller.FirmwareVersion, controller.GetVoltage(), KinematicMachineSelectionMode.ExactMatch) ?? reference.Variants.FirstOrDefault();

            var kinematicMachine = variant != null ? variant.CreateKinematicMachine(this.ObjectStore) : null;

            if (kinematicMachine == null)
            {
                return false;
            }

            var addedKinematicMachine = this.AddPhysicalObjectsToCell(new[] { kinematicMachine }, parentFrameReference, false) as IKinematicMachine;

            if (addedKinematicMachine != null)
            {
                // Robots go to the front of the controller's active devices and other machines to
                // the end.
                if (addedKinematicMachine.IsRobot)
                {
                    controller.ActiveDevices.Insert(0, addedKinematicMachine);
                }
                else
                {
                    controller.ActiveDevices.Add(addedKinematicMachine);
                }
            }

            return true;
        }

        /// <summary>
        /// Reparents every dragged physical-object node to parentFrameReference, or to no frame
        /// when it is null. A node is skipped when the target frame lies below it in the object
        /// store, which keeps an object from becoming its own descendant. Returns true if at least
        /// one node was moved.
        /// </summary>
        private bool MoveDraggedObject(IFrameReference parentFrameReference, object[] draggedData)
        {
            var success = false;

            foreach (var data in draggedData)
            {
                var draggedNode = data as PhysicalObjectNode;

                if (draggedNode != null)
                {
                    if (parentFrameReference == null || !this.ObjectStore.DomainObjectManager.IsDescendant(draggedNode.Object as IDomainObject, parentFrameReference))
                    {
                        draggedNode.GeometricState.ParentFrame = parentFrameReference;
                        // The moved object is placed directly on its new parent frame, with its
                        // old offset dropped.
                        draggedNode.GeometricState.Offset = Atoms.Kinematic.Frame.Zero;

                        foreach (var tcp in draggedNode.ToolsTcp)
                        {
                            foreach (var tcpRef in tcp.GetCustomers(typeof(ITcpReference)).OfType<ITcpReference>())
                            {
                                // Each reference to the moved object's TCPs, and in the loop below
                                // to its frames, has its Index reset to 0.
                                tcpRef.Index = 0;
                            }
                        }

                        foreach (var frame in draggedNode.GeometricFrames)
                        {
                            foreach (var frameRef in frame.GetCustomers(typeof(IFrameReference)).OfType<IFrameReference>())
                            {
                                frameRef.Index = 0;
                            }
                        }
                        
                        success = true;
                    }
                }
            }

            return success;
        }

        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            // The else-if chain refreshes at most once per event, even when changed, created and
            // removed objects are all relevant.
            if (e.ChangedDomainObjects.Any(this.IsTreeRelevantDomainObject))
            {
                this.RootNode.RefreshNode(true);
            }
            else if (e.CreatedDomainObjects.Any(this.IsTreeRelevantDomainObject))
            {
                this.RootNode.RefreshNode(true);
            }
            else if (e.RemovedDomainObjects.Any(this.IsTreeRelevantDomainObject))
            {
                this.RootNode.RefreshNode(true);
            }
        }

        /// <summary>
        /// Geometric states, physical objects and the property description named
        /// "Properties#IsUndefinedObject" count as relevant. Every other domain object is ignored.
        /// </summary>
        private bool IsTreeRelevantDomainObject(IDomainObject domainObject)
        {
            if (domainObject is IGeometricState)
            {
                return true;
            }

            if (domainObject is IPhysicalObject)
            {
                return true;
            }

            var propertyDescription = domainObject as IPropertyDescription;
            if (propertyDescription != null)
            {
                if (propertyDescription.Name == "Properties#IsUndefinedObject")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copy and Move call this with false and then true around their edits. OnRootChanged sets
        /// it from the solution's open state.
        /// </summary>
        private void RegisterEvents(bool register)
        {
            if (register)
            {
                this.ObjectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
            }
            else
            {
                this.ObjectStore.ObjectStoreChanged -= this.OnObjectStoreChanged;
            }
        }

        /// <summary>
        /// Walks from the target's parent geometric state to its physical object, then to that
        /// object's kinematic machine. The result is false only when a robot is dropped where that
        /// machine is a robot or an axis group. A non-robot always returns true, and so does any
        /// drop where the chain breaks at a null.
        /// </summary>
        private bool CanCopyPhyiscalObjectOnRobot(IPhysicalObject physicalObject, NodeObject target)
        {
            var isRobot = physicalObject is IKinematicMachine && (physicalObject as IKinematicMachine).IsRobot;

            var state = target.Parent as IGeometricState;
            IKinematicNode node = null;
            if (state != null)
            {
                node = state.PhysicalObject as IKinematicNode;
            }

            IKinematicMachine kinematicMachine = null;
            if (node != null)
            {
                kinematicMachine = node.KinematicMachine;
            }

            var robotExists = kinematicMachine != null && (kinematicMachine.IsRobot || kinematicMachine.KinematikType == KinematicTypeEnum.AxisGroup);

            return !(isRobot && robotExists);
        }
    }
}
