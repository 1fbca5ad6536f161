/*
 * Presents the tool slots of one robot as a tree node. Its children are built from the tool base
 * management service's tcp, undefined-tool and workpiece references for the robot's controller:
 * one entry for each slot from 1 to the controller's tool count, followed by the references that
 * have no slot. A drop onto a free slot moves an existing tool into it, creates a tool from a tcp,
 * or creates a base from a geometric frame, and AllowDrop gates Drop. ConvertToTool and
 * ConvertToWorkpiece swap a reference between the tcp and frame kinds inside an object store
 * transaction, keeping its name, index and frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// Viewmodel for tcp references of the tree.
    /// </summary>
    public class NodeTcpReferencesViewModel : NodeReferencesViewModel
    {
        #region Constructor(s)

        /// <summary>
        /// Creates a new instance of class NodeTcpReferencesViewModel.
        /// </summary> 
        public NodeTcpReferencesViewModel(IObjectStore objectStore, IKinematicMachine kinematicMachine, IToolBaseManagement toolBaseManagementService, ICommonResourceService2 resourceService, ICommandProvider commandProvider, IUICommandProvider uiCommandProvider, ICooperationManager cooperationManager)
            : base(kinematicMachine, objectStore, toolBaseManagementService, resourceService, commandProvider, uiCommandProvider, cooperationManager)
        {
        }
        #endregion

        #region Properti(es)

        /// <summary>
        /// The header that is displayed next to the main icon.
        /// </summary>
        public override string Header
        {
            get
            {
                // Resources.ToolDataForMachine is used as a format string whose first placeholder
                // receives the machine's display name.
                return string.Format(Resources.ToolDataForMachine, Machine.DisplayName);
            }
        }
        #endregion

        #region public method(s)

        /// <summary>
        /// Checks if the given dragging object can be dropped in this viewmodel.
        /// It is only allowed to drop tcp references and frame references on this viewmodel.
        /// Also drops into the TargetObject must not formerly contain data (NoData).
        /// </summary>
        public override bool AllowDrop(BelneVel.Controls.DragDrop.DragDropInfo dragDropInfo)
        {
            // Every accepted drop needs a free slot as its target; the checks below only decide
            // whether the dragged object suits this robot's controller.
            if (!ViewModelHelper.IsFreeSlot(dragDropInfo))
                return false;

            var tool = dragDropInfo.DraggedObject as ToolViewModel;

            // An existing tool entry is judged by the kind of reference it wraps; a ToolViewModel
            // wrapping neither kind falls through, fails the later casts and is rejected with
            // false.
            if (tool != null)
            {
                var tcpReference = tool.Reference as Atoms.PhysicalObject.ITcpReference;

                if (tcpReference != null)
                    return ToolBaseManagementService.IsTcpReferenceAllowedAsTool(tcpReference, Machine.Controller);

                var frameReference = tool.Reference as Atoms.PhysicalObject.IFrameReference;

                if (frameReference != null)
                    return ToolBaseManagementService.IsFrameReferenceAllowedAsTool(frameReference, Machine.Controller);
            }

            var frame = dragDropInfo.DraggedObject as GeometricFrameViewModel;

            if (frame != null)
                return ToolBaseManagementService.IsFrameAllowedAsTool(frame.GeometricFrame, Machine.Controller);

            var toolTcp = dragDropInfo.DraggedObject as ToolTcpViewModel;

            return toolTcp != null && ToolBaseManagementService.IsTcpAllowedAsTool(toolTcp.ToolTcp, Machine.Controller);
        }

        /// <summary>
        /// Performs the drag drop operation.
        /// Only performs tcp references and frame references gathered from the object browser.
        /// </summary>
        public override void Drop(BelneVel.Controls.DragDrop.DragDropInfo dragDropInfo)
        {
            // AllowDrop is repeated here, so a drop that skipped the check, or one whose target is
            // not a free slot, does nothing.
            if (!AllowDrop(dragDropInfo)) return;

            var toolViewModel = dragDropInfo.DraggedObject as ToolViewModel;
            var freeSlot = dragDropInfo.TargetObject as FreeSlotViewModel;

            if (toolViewModel != null && freeSlot != null)
            {
                var info = MessageBoxResult.No;

                // A tool at index 0 has no slot yet, so info stays No and no question is asked;
                // only a tool leaving a numbered slot prompts about adjusting all KRL usages.
                if (toolViewModel.Index != 0)
                {
                    info = LandaliaMessageBox.Show(Resources.AdjustAllKrlUsagesQuestion, Resources.ToolBaseManagementView, MessageBoxButton.YesNo, MessageBoxImage.Question);                                        
                }

                // Yes renumbers through UpdateFrame, which gets the target index with the tool's
                // current name, frame, load data, ldc and load mode, and is asked to update
                // dependent files silently; No only changes the view model's Index.
                if (info == MessageBoxResult.Yes)
                {
                    var changeDescription = new FrameChangeDescription
                    {
                        Index = freeSlot.Index,
                        DisplayName = toolViewModel.Reference.DisplayName,
                        Frame = toolViewModel.FrameViewModel.Frame,
                        LoadData = toolViewModel.LoadDataViewModel.LoadData,
                        Ldc = toolViewModel.LdcViewModel.Ldc,
                        LoadMode = toolViewModel.LoadDataDetermination.Mode
                    };

                    var changeParameters = new FrameChangeParameters { UpdateDependantFiles = true, Silent = true };

                    ToolBaseManagementService.UpdateFrame(toolViewModel.Reference, changeDescription, changeParameters);
                }
                else
                {
                    toolViewModel.Index = freeSlot.Index;
                }
            }

            // Creating a tool or base changes the service's data but not this node's entries, so
            // RefreshChildren rebuilds them. A dragged ToolViewModel matches neither cast here and
            // was handled only by the branch above.
            if (freeSlot != null)
            {
                var tcp = dragDropInfo.DraggedObject as ToolTcpViewModel;

                if (tcp != null)
                {
                    ToolBaseManagementService.CreateTool(Machine, tcp.ToolTcp, freeSlot.Index);
                    RefreshChildren();
                }
                else
                {
                    var frame = dragDropInfo.DraggedObject as GeometricFrameViewModel;

                    if (frame != null)
                    {
                        ToolBaseManagementService.CreateBase(Machine, frame.GeometricFrame, freeSlot.Index);
                        RefreshChildren();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the numbers of all free slots, plus the current tcp index if given.
        /// </summary>
        public override IList<int> GetFreeNumbers(int currentTcpIndex = 0)
        {
            // Free numbers are the indices of every entry that is neither a tool nor a base, such
            // as the FreeSlotViewModel placeholders built in RefreshChildren. Example: free slots
            // 3 and 7 with currentTcpIndex 5 give [3, 7, 5]; the current index is appended
            // unsorted so a tool being edited can keep its own number.
            var freeNumbers = References.Where(vm => !(vm is ToolViewModel) && !(vm is BaseViewModel)).Select(vm => vm.Index).ToList();

            if (currentTcpIndex != 0)
                freeNumbers.Add(currentTcpIndex);

            return freeNumbers;
        }
        #endregion

        #region Reference handling
        /// <summary>
        /// Clears and re-populates this viewmodels children.
        /// </summary>
        public override void RefreshChildren()
        {
            // Without a machine or controller there is nothing to query, so the node is emptied
            // instead of rebuilt.
            if (Machine == null || Machine.Controller == null)
            {
                Clear();
                return;
            }

            // Undefined tools are merged into the tcp reference list, so they compete for slots by
            // index like any other tool.
            var undefinedTools = ToolBaseManagementService.GetAllUndefinedTools(Machine.Controller);

            var references = ToolBaseManagementService.GetAllNonExternalTcpReferences(Machine.Controller);

            foreach (var undefinedTool in undefinedTools)
            {
                references.Add(undefinedTool);
            }

            var workpieceReferences = ToolBaseManagementService.GetAllWorkpieceReferences(Machine.Controller);

            var toolsCount = ToolBaseManagementService.GetToolsCount(Machine.Controller);

            // References with index 0 have no slot; they are gathered first and shown after all
            // numbered slots.
            var unslottedReferences = new List<IFrameTcpBaseReference>();
            unslottedReferences.AddRange(references.Where(t => t.Index.Equals(0)));
            unslottedReferences.AddRange(workpieceReferences.Where(t => t.Index.Equals(0)));

            // Slots run from 1 to toolsCount inclusive, and each slot yields exactly one entry.
            // Example with toolsCount 3, tcp references A and B at index 1 and workpiece W at
            // index 2: slot 1 shows A, slot 2 shows W, slot 3 becomes a free slot, and B is listed
            // after them as unslotted.
            for (int i = 1; i <= toolsCount; i++)
            {
                int toolIndex = i;

                var listtcp = references.Where(t => t.Index.Equals(toolIndex)).ToList();

                var listframe = workpieceReferences.Where(t => t.Index.Equals(toolIndex)).ToList();

                if (listtcp.Any())
                {
                    // Tcp references take precedence over workpiece references at the same index.
                    // If the first tcp reference here is external, the slot is offered as free.
                    // Any further references sharing the index become unslotted entries.
                    if (!ToolBaseManagementService.IsExternalTool(listtcp[0]))
                    {
                        AddReferenceViewModel(listtcp[0]);

                        if (listtcp.Count > 1)
                        {
                            for (int j = 1; j < listtcp.Count; j++)
                            {
                                unslottedReferences.Add(listtcp[j]);
                            }
                        }
                    }
                    else
                    {
                        AddReference(new FreeSlotViewModel(this) {Index = i});
                    }
                }
                else if (listframe.Any())
                {
                    {
                        AddReferenceViewModel(listframe[0]);

                        if (listframe.Count > 1)
                        {
                            for (int j = 1; j < listframe.Count; j++)
                            {
                                unslottedReferences.Add(listframe[j]);
                            }
                        }
                    }
                }
                else
                {
                    AddReference(new FreeSlotViewModel(this) {Index = i});
                }
            }

            // Tcp references numbered beyond the controller's tool count come last, after the
            // index-0 references and the duplicates.
            unslottedReferences.AddRange(references.Where(t => t.Index > toolsCount));

            foreach (var unslottedReference in unslottedReferences)
            {
                AddReferenceViewModel(unslottedReference);
            }
        }

        /// <summary>
        /// Converts the frame to a tool without loosing visualisation attachements.
        /// </summary>
        public new void ConvertToTool(IFrameTcpBaseReference reference)
        {
            // Only references owned by a robot can be converted; for any other owner the method
            // returns without change.
            var landaliaRobot = ToolBaseManagementService.GetOwner(reference) as IKinematicMachine;

            if (landaliaRobot == null || !landaliaRobot.IsRobot)
                return;

            bool wasRefreshed = false;

            // The transaction on the reference groups the creation of the new tcp reference with
            // the removal of the old frame reference; EndUpdate is reached only after every step
            // has run.
            using (var transaction = new OsTrans(reference))
            {
                var frameRef = reference as IFrameReference;

                if (frameRef != null)
                {
                    // The physical object and geometric tcp are fetched or created so that
                    // visualisation attached to the frame carries over to the tool.
                    var newPhysicalObject = ToolBaseHelper.GetOrCreatePhysicalObject(frameRef, CommandProvider);

                    IGeometricTcp geometricTcp = ToolBaseHelper.GetOrCreateGeometricTcp(newPhysicalObject, CommandProvider, reference.DisplayName, reference.Frame, reference.LoadData);

                    IAddTcpReferenceToMachineCommand addTcpRef = CommandProvider.GetCommand<IAddTcpReferenceToMachineCommand>();
                    // The new tcp reference copies name, index, frame, load data and ldc from the
                    // frame reference, so it takes over the same slot, and it always uses
                    // LoadDataMode.OneCl.
                    var tcpReference = addTcpRef.Execute(landaliaRobot, frameRef.DisplayName, frameRef.Index, frameRef.Frame, frameRef.LoadData, frameRef.Ldc, LoadDataMode.OneCl);

                    tcpReference.Tcp = geometricTcp;

                    reference.Remove();
                }
                else
                {
                    // A reference that is not a frame reference is taken as a tool already.
                    // Converting it only clears its undefined-object flag, and the children must
                    // then be rebuilt to show the change.
                    if (ToolBaseHelper.IsUndefinedObject(reference))
                        ToolBaseHelper.RemoveUndefinedObjectFlag(reference);

                    wasRefreshed = true;
                }

                transaction.EndUpdate();
            }

            // The rebuild runs after the using block, so it sees the reference once the
            // transaction has ended.
            if (wasRefreshed)
                RefreshChildren();
        }

        /// <summary>
        /// Converts the tool to a frame without loosing visualisation attachements.
        /// </summary>
        public new void ConvertToWorkpiece(IFrameTcpBaseReference reference)
        {
            var landaliaRobot = ToolBaseManagementService.GetOwner(reference) as IKinematicMachine;

            if (landaliaRobot == null || !landaliaRobot.IsRobot)
                return;

            using (var transaction = new OsTrans(reference))
            {
                var newPhysicalObject = ToolBaseHelper.GetOrCreatePhysicalObject(reference, CommandProvider);

                // The physical object is attached to the robot flange before the geometric frame
                // is built on it, so the frame is carried by the flange.
                ToolBaseHelper.AttachToFlange(newPhysicalObject, landaliaRobot);

                IGeometricFrame geometricFrame = ToolBaseHelper.GetOrCreateGeometricFrame(newPhysicalObject, CommandProvider, reference.DisplayName, reference.Frame);

                IAddFrameReferenceToMachineCommand addFrameRef = CommandProvider.GetCommand<IAddFrameReferenceToMachineCommand>();
                // The new frame reference reuses name, frame and index. Load data is copied
                // afterwards and the load mode is set to OneCl, then the geometric frame is linked
                // and the old reference is removed.
                var frameReference = addFrameRef.Execute(landaliaRobot, reference.DisplayName, reference.Frame, reference.Index);

                frameReference.LoadData = reference.LoadData;

                frameReference.LoadMode = LoadDataMode.OneCl;

                frameReference.GeometricFrame = geometricFrame;

                reference.Remove();

                transaction.EndUpdate();
            }
        }

        /// <summary>
        /// Adds the viewmodel for the given reference to this viewmodel.
        /// </summary>
        protected override void AddReferenceViewModel(IFrameTcpBaseReference reference)
        {
            // Both reference kinds are shown as ToolViewModel, built through the constructor that
            // matches the reference type.
            var tcpRef = reference as Atoms.PhysicalObject.ITcpReference;

            if (tcpRef != null)
            {
                var toolViewModel = new ToolViewModel(this, tcpRef, ToolBaseManagementService, ResourceService, UICommandProvider, CooperationManager);

                AddReference(toolViewModel);
            }
            else
            {
                var frameRef = reference as Atoms.PhysicalObject.IFrameReference;

                var toolViewModel = new ToolViewModel(this, frameRef, ToolBaseManagementService, ResourceService, UICommandProvider, CooperationManager);

                AddReference(toolViewModel);
            }
        }

        /// <summary>
        /// Shows a dialog, to add a new tool reference to controller.
        /// </summary>
        protected override void AddReferenceWithDialog()
        {
            // The controller's firmware version decides whether the load data determination
            // controls appear in the dialog.
            Atoms.Device.IDeviceController deviceController = ViewModelHelper.GetDeviceController(Machine);
            // GetFreeNumbers is called without an argument, so it offers only the slots that are
            // free now, since a new tool has no index of its own.
            var dialogViewModel = new TcpReferenceDialogViewModel(string.Format(Resources.AddToolHeader, Machine.DisplayName), GetFreeNumbers())
            {
                LoadMode = LoadDataMode.OneCl,
                IsLoadDataDeterminationVisible = ToolBaseHelper.IsExtendedLoadDataSupported(deviceController.GetFirmwareVersion())
            };

            var dialog = new TcpReferenceDialog(dialogViewModel);

            // GetValueOrDefault treats a null dialog result, such as closing the window, as
            // cancel.
            if (TheApplication.ShowWpfDialog(dialog).GetValueOrDefault())
            {
                var addTcpRef = CommandProvider.GetCommand<IAddTcpReferenceToMachineCommand>();
                // Only the add command is executed here; this method does not rebuild the tree.
                addTcpRef.Execute(Machine, dialogViewModel.FrameName, dialogViewModel.Index, dialogViewModel.Frame, dialogViewModel.LoadData, dialogViewModel.Ldc);
            }
        }

        /// <summary>
        /// Removes all viewmodels which referenced tcp or workpiece reference should not be in the tree (see ToolBaseManagementService.IsExternalTool and ToolBaseManagementService.IsWorkPiece);
        /// </summary>
        protected override void RemoveInvalidItems()
        {
            // The entries are copied to a list first because they are removed from References
            // during the loop.
            var toolViewModels = References.OfType<ToolViewModel>().ToList();
            foreach (var toolViewModel in toolViewModels)
            {
                var tcpRef = toolViewModel.Reference as Atoms.PhysicalObject.ITcpReference;

                // External tool entries, and frame entries that are not workpieces, are disposed
                // and then removed from the node.
                if (tcpRef != null && ToolBaseManagementService.IsExternalTool(tcpRef))
                {
                    toolViewModel.Dispose();
                    References.Remove(toolViewModel);
                }

                var frameRef = toolViewModel.Reference as Atoms.PhysicalObject.IFrameReference;

                if (frameRef != null && !ToolBaseManagementService.IsWorkPiece(frameRef))
                {
                    toolViewModel.Dispose();
                    References.Remove(toolViewModel);
                }
            }
        }
        #endregion       
    }
}
