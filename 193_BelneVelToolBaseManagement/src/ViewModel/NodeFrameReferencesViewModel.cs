/*
 * Builds and edits the list of base slots for a robot machine, where each slot holds a frame
 * reference or an external tool TCP reference. RefreshChildren asks the tool/base management
 * service for the controller's references and fills slots 1 to the controller's bases count,
 * putting a free-slot placeholder on empty numbers and appending references that have no slot
 * after them. Drag and drop fills free slots from geometric frames, tool TCPs or existing base and
 * tool entries, with AllowDrop gating Drop. ConvertToExternalTool and ConvertToBase rebuild a
 * reference inside an object store transaction, and AddReferenceWithDialog creates a new frame
 * reference from a dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.Controls.DragDrop;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;
using BelneVel.ToolBaseManagement.View.Dialogs;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.ToolBaseManagement.ViewModel
{
  public class NodeFrameReferencesViewModel : NodeReferencesViewModel
  {
    public NodeFrameReferencesViewModel(IObjectStore objectStore, IKinematicMachine kinematicMachine, IToolBaseManagement toolBaseManagementService, ICommonResourceService2 resourceService, ICommandProvider commandProvider, IUICommandProvider uiCommandProvider) : base(kinematicMachine, objectStore, toolBaseManagementService, resourceService, commandProvider, uiCommandProvider, null)
    {
    }

    public override string Header => string.Format(Resources.BaseDataForMachine, Machine.DisplayName);

    public override bool AllowDrop(DragDropInfo dragDropInfo)
    {
      // Drops are accepted only onto free slots; each accepted dragged kind is then checked by the
      // service against this machine's controller.
      if (!ViewModelHelper.IsFreeSlot(dragDropInfo))
        return false;
      if (dragDropInfo.DraggedObject is GeometricFrameViewModel draggedFrame)
        return ToolBaseManagementService.IsFrameAllowedAsBase(draggedFrame.GeometricFrame, Machine.Controller);
      if (dragDropInfo.DraggedObject is ToolTcpViewModel draggedTcp)
        return ToolBaseManagementService.IsTcpAllowedAsBase(draggedTcp.ToolTcp, Machine.Controller);
      // Any dragged object that is not a frame, tool TCP or reference entry is refused, as is a
      // reference that is neither a TCP nor a frame reference.
      if (!(dragDropInfo.DraggedObject is ReferenceViewModel draggedReference))
        return false;
      if (!(draggedReference.Reference is ITcpReference tcpReference))
      {
        if (draggedReference.Reference is IFrameReference frameReference)
          return ToolBaseManagementService.IsFrameReferenceAllowedAsBase(frameReference, Machine.Controller);
      }
      else
        return ToolBaseManagementService.IsTcpReferenceAllowedAsBase(tcpReference, Machine.Controller);
      return false;
    }

    public override void Drop(DragDropInfo dragDropInfo)
    {
      // AllowDrop is checked again, so an invalid drop does nothing.
      if (!AllowDrop(dragDropInfo))
        return;
      // The `as` casts decide what is moved: an existing base entry first, then a tool entry; any
      // other dragged object leaves draggedObject null and skips the move.
      ReferenceViewModel draggedObject = dragDropInfo.DraggedObject as BaseViewModel;
      if (dragDropInfo.TargetObject is FreeSlotViewModel targetObject)
      {
        if (draggedObject == null)
          draggedObject = dragDropInfo.DraggedObject as ToolViewModel;
        if (draggedObject != null)
        {
          MessageBoxResult result = MessageBoxResult.No;
          // Index 0 means the reference had no slot, so no question is asked and result stays No,
          // which only renumbers the entry.
          if (draggedObject.Index != 0)
            result = LandaliaMessageBox.Show(Resources.AdjustAllKrlUsagesQuestion, Resources.ToolBaseManagementView, MessageBoxButton.YesNo, MessageBoxImage.Question);
          // On Yes the service rewrites the frame at the new index, keeping its name and frame,
          // and updates dependent files without further prompts; on No only the entry's Index is
          // set.
          if (result == MessageBoxResult.Yes)
            ToolBaseManagementService.UpdateFrame(draggedObject.Reference, new FrameChangeDescription()
            {
              Index = targetObject.Index,
              DisplayName = draggedObject.Reference.DisplayName,
              Frame = draggedObject.FrameViewModel.Frame
            }, new FrameChangeParameters()
            {
              UpdateDependantFiles = true,
              Silent = true
            });
          else
            draggedObject.Index = targetObject.Index;
        }
        if (dragDropInfo.TargetObject is FreeSlotViewModel)
        {
          // A geometric frame becomes a new base at the slot's index and a tool TCP becomes a new
          // tool there; either way the list is rebuilt.
          if (dragDropInfo.DraggedObject is GeometricFrameViewModel draggedFrame)
          {
            ToolBaseManagementService.CreateBase(Machine, draggedFrame.GeometricFrame, targetObject.Index);
            RefreshChildren();
          }
          else
          {
            // Other dragged objects end here without a rebuild.
            if (!(dragDropInfo.DraggedObject is ToolTcpViewModel))
              return;
            ToolBaseManagementService.CreateTool(Machine, ((ToolTcpViewModel) dragDropInfo.DraggedObject).ToolTcp, targetObject.Index);
            RefreshChildren();
          }
        }
      }
    }

    /// <summary>
    /// Collects the indices of all entries that are not base entries, which are the free-slot
    /// numbers. Example: with 4 slots and bases at 1 and 3 this gives [2, 4]; with
    /// currentFrameIndex 3 it gives [2, 4, 3], so an edited base can keep its own number.
    /// </summary>
    public override IList<int> GetFreeNumbers(int currentFrameIndex = 0)
    {
      List<int> freeNumbers = References.Where(vm => !(vm is BaseViewModel)).Select(vm => vm.Index).ToList();
      if (currentFrameIndex != 0)
        freeNumbers.Add(currentFrameIndex);
      return freeNumbers;
    }

    public override void RefreshChildren()
    {
      // With no machine or no controller the list is cleared.
      if (Machine == null || Machine.Controller == null)
      {
        Clear();
      }
      else
      {
        // Undefined bases are appended to the non-workpiece frame references, so the steps below
        // treat them like any other frame.
        IList<IFrameReference> undefinedBases = ToolBaseManagementService.GetAllUndefinedBases(Machine.Controller);
        IList<IFrameReference> nonWorkpieceReferences = ToolBaseManagementService.GetAllNonWorkpieceReferences(Machine.Controller);
        foreach (IFrameReference undefinedBase in undefinedBases)
          nonWorkpieceReferences.Add(undefinedBase);
        IList<ITcpReference> allExternalTcpReferences = ToolBaseManagementService.GetAllExternalTcpReferences(Machine.Controller);
        int basesCount = ToolBaseManagementService.GetBasesCount(Machine.Controller);
        // Gathers references with index 0, duplicates of an occupied index, and indices above the
        // bases count; these are shown after the numbered slots.
        List<IFrameTcpBaseReference> unslottedReferences = new List<IFrameTcpBaseReference>();
        unslottedReferences.AddRange(nonWorkpieceReferences.Where(f => f.Index.Equals(0)).Cast<IFrameTcpBaseReference>());
        unslottedReferences.AddRange(allExternalTcpReferences.Where(t => t.Index.Equals(0)).Cast<IFrameTcpBaseReference>());
        // For each number, a frame wins over an external tool. The first match fills the slot and
        // later matches go to the unslotted list. External tools sharing a number with a frame are
        // not added anywhere. Example: count 3, frames A and B at 1, tool T at 2 gives slot 1 A,
        // slot 2 T, slot 3 free, then B.
        for (int bIndex = 1; bIndex <= basesCount; ++bIndex)
        {
          int baseIndex = bIndex;
          List<IFrameReference> framesAtIndex = nonWorkpieceReferences.Where(f => f.Index.Equals(baseIndex)).ToList();
          List<ITcpReference> externalToolsAtIndex = allExternalTcpReferences.Where(t => t.Index.Equals(baseIndex)).ToList();
          if (framesAtIndex.Any())
          {
            AddReferenceViewModel(framesAtIndex[0]);
            if (framesAtIndex.Count > 1)
            {
              for (int index = 1; index < framesAtIndex.Count; ++index)
                unslottedReferences.Add(framesAtIndex[index]);
            }
          }
          else if (externalToolsAtIndex.Any())
          {
            AddReferenceViewModel(externalToolsAtIndex[0]);
            if (externalToolsAtIndex.Count > 1)
            {
              for (int index = 1; index < externalToolsAtIndex.Count; ++index)
                unslottedReferences.Add(externalToolsAtIndex[index]);
            }
          }
          else
            AddReference(new FreeSlotViewModel(this)
            {
              Index = bIndex
            });
        }
        // References numbered beyond the bases count come last, after the index-0 and duplicate
        // ones.
        unslottedReferences.AddRange(nonWorkpieceReferences.Where(f => f.Index > basesCount).Cast<IFrameTcpBaseReference>());
        unslottedReferences.AddRange(allExternalTcpReferences.Where(t => t.Index > basesCount).Cast<IFrameTcpBaseReference>());
        foreach (IFrameTcpBaseReference reference in unslottedReferences)
          AddReferenceViewModel(reference);
      }
    }

    public void ConvertToExternalTool(IFrameTcpBaseReference reference)
    {
      // Only references whose owner is a robot kinematic machine are converted.
      if (!(ToolBaseManagementService.GetOwner(reference) is IKinematicMachine owner) || !owner.IsRobot)
        return;
      using (OsTrans osTrans = new OsTrans(reference))
      {
        // Inside the transaction a geometric TCP is found or created on a physical object for the
        // reference, using its name, frame and load data. A TCP reference with the same name,
        // index, frame, load data and Ldc is then added to the machine and linked to it, and the
        // original reference is removed.
        IGeometricTcp tcp = ToolBaseHelper.GetOrCreateGeometricTcp(ToolBaseHelper.GetOrCreatePhysicalObject(reference, CommandProvider), CommandProvider, reference.DisplayName, reference.Frame, reference.LoadData);
        IAddTcpReferenceToMachineCommand command = CommandProvider.GetCommand<IAddTcpReferenceToMachineCommand>();
        ITcpReference referenceToMachine = command.Execute(owner, reference.DisplayName, reference.Index, reference.Frame, reference.LoadData, reference.Ldc);
        referenceToMachine.Tcp = tcp;
        reference.Remove();
        // EndUpdate runs before the transaction is disposed, after all changes are made. The list
        // is not refreshed here.
        osTrans.EndUpdate();
      }
    }

    public void ConvertToBase(IFrameTcpBaseReference reference)
    {
      if (!(ToolBaseManagementService.GetOwner(reference) is IKinematicMachine owner) || !owner.IsRobot)
        return;
      bool wasAlreadyBase = false;
      using (OsTrans osTrans = new OsTrans(reference))
      {
        // A TCP reference is replaced by a new frame reference with the same name, frame and
        // index. Its load data is copied and it is linked to a geometric frame that is found or
        // created.
        if (reference is ITcpReference tcpReference)
        {
          IGeometricFrame frame = ToolBaseHelper.GetOrCreateGeometricFrame(ToolBaseHelper.GetOrCreatePhysicalObject(tcpReference, CommandProvider), CommandProvider, reference.DisplayName, reference.Frame);
          IFrameReference frameReference = CommandProvider.GetCommand<IAddFrameReferenceToMachineCommand>().Execute(owner, reference.DisplayName, reference.Frame, reference.Index);
          frameReference.LoadData = reference.LoadData;
          frameReference.GeometricFrame = frame;
          reference.Remove();
        }
        else
        {
          // A reference that is already a frame only has its undefined flag cleared, if set.
          if (ToolBaseHelper.IsUndefinedObject(reference))
            ToolBaseHelper.RemoveUndefinedObjectFlag(reference);
          wasAlreadyBase = true;
        }
        osTrans.EndUpdate();
      }
      // Only the already-a-base path rebuilds the list; the TCP replacement path returns without
      // RefreshChildren.
      if (!wasAlreadyBase)
        return;
      RefreshChildren();
    }

    protected override void AddReferenceViewModel(IFrameTcpBaseReference reference)
    {
      // Frame and TCP references both get a BaseViewModel. The `as` cast gives null when the
      // reference is neither kind.
      if (reference is IFrameReference frameReference)
        AddReference(new BaseViewModel(this, frameReference, ToolBaseManagementService, ResourceService, UICommandProvider, CommandProvider));
      else
        AddReference(new BaseViewModel(this, reference as ITcpReference, ToolBaseManagementService, ResourceService, UICommandProvider, CommandProvider));
    }

    protected override void AddReferenceWithDialog()
    {
      // The dialog offers the current free numbers and the controller's external offset drivers.
      // The driver section is shown only when the firmware version passes the "8.5.0"
      // compatibility check.
      IDeviceController controller = ViewModelHelper.GetDeviceController(Machine);
      IList<IExternalOffsetDriver> offsetDrivers = ViewModelHelper.GetAllExternalOffsetDrivers(controller);
      FrameReferenceDialogViewModel referenceViewModel = new FrameReferenceDialogViewModel(string.Format(Resources.AddBaseHeader, Machine.DisplayName), GetFreeNumbers(), offsetDrivers)
      {
        IsExternalOffsetDriverVisible = ViewModelHelper.IsCompatibleVersion("8.5.0", controller.FirmwareVersion, true)
      };
      // A cancelled dialog or one with no result adds nothing.
      if (!TheApplication.ShowWpfDialog(new FrameReferenceDialog(referenceViewModel)).GetValueOrDefault())
        return;
      // The frame reference is created whether or not a driver was chosen; the connection to an
      // external offset driver, with the dialog's offset, is made only when one was selected.
      IFrameReference reference = CommandProvider.GetCommand<IAddFrameReferenceToMachineCommand>().Execute(Machine, referenceViewModel.FrameName, referenceViewModel.Frame, referenceViewModel.Index);
      IExternalOffsetDriver selectedDriver = referenceViewModel.DriverViewModel.SelectedDriver;
      if (selectedDriver == null)
        return;
      CommandProvider.GetCommand<IConnectBaseToExternalOffsetDriverCommand>().Execute(reference, selectedDriver, referenceViewModel.DriverViewModel.Offset);
    }

    protected override void RemoveInvalidItems()
    {
      // Iterates a copy because entries are removed from References inside the loop. TCP
      // references that are no longer external tools and frame references that are now workpieces
      // are disposed and removed.
      foreach (ReferenceViewModel referenceViewModel in References.OfType<ReferenceViewModel>().ToList())
      {
        if (referenceViewModel.Reference is ITcpReference tcpReference && !ToolBaseManagementService.IsExternalTool(tcpReference))
        {
          referenceViewModel.Dispose();
          References.Remove(referenceViewModel);
        }
        if (referenceViewModel.Reference is IFrameReference frameReference && ToolBaseManagementService.IsWorkPiece(frameReference))
        {
          referenceViewModel.Dispose();
          References.Remove(referenceViewModel);
        }
      }
    }
  }
}
