/*
 * Deletes a geometric frame after warning the user about frame references that still use it.
 * Execute resets WasDeleted, stores the frame and runs the command. DoExecute looks up the
 * referencing frame references and asks for confirmation only when there are some. It then
 * delegates to the services-level delete command, obtained from the object store's
 * ICommandProvider, and records whether that call succeeded.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  /// Implements a delete geometric frame command.
  /// </summary>
  public class DeleteGeometricFrameCommand : UICommand, IDeleteGeometricFrameCommand
  {
    /// <summary>Initializes a new instance of the DeleteGeometricFrameCommand class.</summary>
    public DeleteGeometricFrameCommand(IObjectStore objectStore, IToolBaseManagement toolBaseManagement)
      : base(objectStore)
    {
      // Stored without a null check; it is only passed to DeleteReferenceHelper.BuildMessage to
      // build the warning text.
      ToolBaseManagement = toolBaseManagement;
    }

    [CanBeNull]
    public IGeometricFrame GeometricFrame { get; set; }
    [CanBeNull]
    public IToolBaseManagement ToolBaseManagement { get; private set; }

    public bool WasDeleted { get; private set; }

    ///<summary>Execute</summary>
    public bool Execute(IGeometricFrame geometricFrameToDelete)
    {
      WasDeleted = false;
      GeometricFrame = geometricFrameToDelete;
      Execute();
      return WasDeleted;
    }

    protected override void DoExecute()
    {
      if(GeometricFrame == null)
        throw new System.InvalidOperationException("Geometric Frame to delete can not be null");

      // A static helper on the services-layer command of the same name, which is why it is fully
      // qualified.
      var frameReferences = BelneVel.AtomsServices.Commands.Implementation.DeleteGeometricFrameCommand.FindFrameReferences(GeometricFrame);
      bool doDelete = true;
      // When there are no references, the frame is deleted without asking.
      if(frameReferences.Count > 0)
      {
        if((LandaliaMessageBox.Show(DeleteReferenceHelper.BuildMessage(frameReferences, GeometricFrame, ToolBaseManagement),
            Resources.DeleteGeometricFrameWithReferencesHeader, System.Windows.MessageBoxButton.YesNo,
            System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes))
          doDelete = false;
      }

      if(doDelete)
      {
        var commandProvider = ObjectStore.GetService<ICommandProvider>();
        // Fully qualified to select the services interface rather than the UI interface of the
        // same name that this class implements.
        var deleteGeometricFrameCommand = commandProvider.GetCommand<BelneVel.AtomsServices.Commands.IDeleteGeometricFrameCommand>();
        try
        {
          deleteGeometricFrameCommand.Execute(GeometricFrame, true);
          WasDeleted = true;
        }
        catch(System.InvalidOperationException)
        {
          WasDeleted = false;
        }
      }
    }
  }
}
