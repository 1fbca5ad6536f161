/*
 * Lets the user point a frame reference at a geometric frame of another physical object. Execute
 * stores the reference and the new target in properties, and DoExecute checks both. DoExecute then
 * shows a selection dialog for the target and assigns the chosen frame, or a newly created one, to
 * the reference. A cancelled dialog leaves the reference unchanged.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.WorkVisualCommonUI.UICommands.Dialogs;
using BelneVel.AFApplicationCore;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  ///<summary>
  ///Command which changes a reference to a geometric frame to another target object.
  ///</summary>
  public class ChangeReferencedGeometricFrameCommand: UICommand, IChangeReferencedGeometricFrameCommand
  {
    /// <summary>Initializes a new instance of the ChangeReferencedGeometricFrameCommand class.</summary>
    public ChangeReferencedGeometricFrameCommand(IObjectStore objectStore)
      :base(objectStore)
    {}

    [CanBeNull]
    public IFrameReference FrameReferenceToChange { get; private set; }
    [CanBeNull]
    public IPhysicalObject NewTargetObject { get; private set; }

    /// <summary>
    /// Sets the state that DoExecute reads. Because the setters are private, this is the only way
    /// to supply it; otherwise DoExecute throws.
    /// </summary>
    public void Execute([NotNull] IFrameReference referenceToChange, IPhysicalObject newTarget)
    {
      FrameReferenceToChange = referenceToChange;
      NewTargetObject = newTarget;
      Execute();
    }

    protected override void DoExecute()
    {
      if(FrameReferenceToChange == null)
        throw new System.InvalidOperationException("FrameReferenceToChange must be set");
      if(NewTargetObject == null)
        throw new System.InvalidOperationException("NewTargetObject must be set");

      var chooseGeometricFrameDialog = new ChooseGeometricFrameDialog(NewTargetObject);
      // A null dialog result is treated like cancel, so nothing is changed.
      if(TheApplication.ShowWpfDialog(chooseGeometricFrameDialog) ?? false)
      {
        // A null choice means no existing frame was picked, so a new frame is created on the
        // target instead.
        var geometricFrame = chooseGeometricFrameDialog.ChoosenGeometricFrame ?? CreateNewGeometricFrame();
        FrameReferenceToChange.GeometricFrame = geometricFrame;
      }
    }

    private IGeometricFrame CreateNewGeometricFrame()
    {
      var command = new AddGeometricFrameCommand(ObjectStore);
      // Adds a frame to the new target, passing an empty name and the Frame the reference
      // currently holds. The returned frame becomes the reference's new GeometricFrame.
      return command.Execute( NewTargetObject, string.Empty, FrameReferenceToChange.Frame, true);
    }
  }
}
