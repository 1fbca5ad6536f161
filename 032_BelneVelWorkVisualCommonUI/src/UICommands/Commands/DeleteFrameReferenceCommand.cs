/*
 * Deletes a frame reference through IToolBaseManagement after the user confirms. Execute resets
 * WasDeleted, stores the reference and runs the command. DoExecute asks a yes/no question naming
 * the reference and deletes only on Yes, so the flag returned to the caller tells whether the
 * deletion happened.
 */
using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  /// Implements a delete frame reference command.
  /// </summary>
  public class DeleteFrameReferenceCommand : UICommand, IDeleteFrameReferenceCommand
  {
    private readonly IToolBaseManagement toolBaseManagement;

    /// <summary>Initializes a new instance of the DeleteFrameReferenceCommand class.</summary>
    public DeleteFrameReferenceCommand(IObjectStore objectStore, [NotNull] IToolBaseManagement toolBaseManagement)
      : base(objectStore)
    {
      if (toolBaseManagement == null) throw new ArgumentNullException("toolBaseManagement");
      this.toolBaseManagement = toolBaseManagement;
    }

    public IFrameReference Reference { get; set; }

    protected bool WasDeleted { get; set; }

    public bool Execute(IFrameReference referenceToDelete)
    {
      // Reset first so that a true left over from an earlier run cannot leak into this result.
      WasDeleted = false;
      Reference = referenceToDelete;
      Execute();
      return WasDeleted;
    }

    protected override void DoExecute()
    {
      if(Reference == null)
        throw new System.InvalidOperationException("Reference to delete can not be null");

      var displayName = Reference.DisplayName;
      // A null or empty display name is replaced by the NoName resource so the question never
      // shows a blank name.
      if (string.IsNullOrEmpty(displayName)) displayName = Resources.NoName;
      var answer = LandaliaMessageBox.Show(string.Format(Resources.DeleteBaseQuestion, displayName), Resources.DeleteBaseHeader, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
      if(answer == System.Windows.MessageBoxResult.Yes)
      {
        // WasDeleted is set only after Delete returns; if Delete throws, the flag stays false.
        toolBaseManagement.Delete(Reference);
        WasDeleted = true;
      }
    }
  }
}
