/*
 * Exposes a frame reference in the property grid, branching on whether the holding machine's
 * original catalog version is below 8.3. For those older controllers, the offsets come from the
 * linked geometric frame, and a rename updates both the reference and that frame. For newer ones,
 * X/Y/Z/A/B/C are edited on the reference itself, and a rename goes through the UI rename-frame
 * command when a command provider service exists. An Index entry is shown only when the reference
 * has no geometric frame or the frame belongs to another physical object.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.PropertyGridWrappers.Common;
using BelneVel.WorkVisualCommonUI.PropertyGrid;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
  public class FrameReferenceWrapper : NamedDomainObjectTypeDescriptorWrapper<IFrameReference>
  {
    public FrameReferenceWrapper(IFrameReference originalObject)
      : base(originalObject)
    {
    }

    public override void FillProperties(PropertyDescriptorCollection pdc)
    {
      // Index is listed when there is no geometric frame or when the frame's physical object
      // differs from the reference's own.
      if ((OriginalObject.GeometricFrame == null) || (OriginalObject as IFrameTcpBaseReference).PhysicalObject != OriginalObject.GeometricFrame.PhysicalObject)
        pdc.Add(new PropertyDescriptorEntry<int>(OriginalObject, "Index", 0, "Index", "Details", "The 1 based base index", true));

      // Older controllers edit the six offset components of the geometric frame instead of the
      // reference's frame values.
      if (Is82Controller())
      {
        IGeometricFrame modelFrame = OriginalObject.GeometricFrame;

        pdc.Add(new PropertyDescriptorModelFrameEntry(modelFrame, "Offset", "X"));
        pdc.Add(new PropertyDescriptorModelFrameEntry(modelFrame, "Offset", "Y"));
        pdc.Add(new PropertyDescriptorModelFrameEntry(modelFrame, "Offset", "Z"));
        pdc.Add(new PropertyDescriptorModelFrameEntry(modelFrame, "Offset", "A"));
        pdc.Add(new PropertyDescriptorModelFrameEntry(modelFrame, "Offset", "B"));
        pdc.Add(new PropertyDescriptorModelFrameEntry(modelFrame, "Offset", "C"));
      }
      else
      {
        pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "X"));
        pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "Y"));
        pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "Z"));
        pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "A"));
        pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "B"));
        pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "C"));
      }
    }

    public override string DisplayName
    {
      get
      {
        if (Is82Controller())
        {
          // A missing geometric frame falls back to the reference's own name.
          return OriginalObject.GeometricFrame != null ? OriginalObject.GeometricFrame.DefaultName() : OriginalObject.DefaultName();
        }
        return OriginalObject.DefaultName();
      }
      set
      {
        // Validation runs first, so an invalid name throws before any flag or name is changed.
        KrlStringValidation.ValidateAndThrowException(typeof(IFrameReference), value);

        // An unchanged name returns early, so the Changes flag is not raised.
        if (OriginalObject.DisplayName == value)
          return;

        WVPropertyGridStatics.Changes = true;
        if (Is82Controller())
        {
          OriginalObject.SetDefaultName(value);
          if (OriginalObject.GeometricFrame != null)
          {
            WVPropertyGridStatics.Changes = true;
            OriginalObject.GeometricFrame.SetDefaultName(value);
          }
        }
        else
        {
          // Without an IUICommandProvider the base setter renames directly; otherwise the rename
          // is delegated to IRenameFrameCommand.
          var service = OriginalObject.GetService<AtomsServices.Interfaces.IUICommandProvider>();
          if (service == null)  
          {
            base.DisplayName = value;
          }
          else 
          { 
            service.GetCommand<IRenameFrameCommand>().Execute(OriginalObject, value);
          }
        }

      }
    }

    private bool Is82Controller()
    {
      var version = OriginalObject.PhysicalObject.GetHoldingMachine().GetOriginalCatalogVersion();
      // A null version counts as not older, so it returns false. Version 8.2 gives true, while 8.3
      // or 8.3.1 gives false.
      if (version != null && version < new Version(8, 3))
      {
        return true;
      } 

      return false;
    }
  }
}
