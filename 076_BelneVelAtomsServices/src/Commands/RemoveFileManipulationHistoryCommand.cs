/*
 * Removes a device controller's file manipulation history. The work is delegated to the injected
 * IFileManipulationHistoryManager. Execute validates its arguments, stores them in the properties
 * and runs the command.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to remove the file manipulation history.
  /// </summary>
  public class RemoveFileManipulationHistoryCommand : CommandBase, IRemoveFileManipulationHistoryCommand
  {

    public RemoveFileManipulationHistoryCommand(IObjectStore objectStore, IFileManipulationHistoryManager fileManipulationHistoryManager)
      : base(objectStore)
    {
      this.FileManipulationHistoryManager = fileManipulationHistoryManager;
    }

    public override string CommandName
    {
      get { return "BelneVel.SaveFileManipulationHistoryCommand"; }
    }

    public IFileManipulationHistoryManager FileManipulationHistoryManager { get; set; }
    public FileManipulationHistory History { get; set; }
    public IDeviceController DeviceController { get; set; }

    /// <summary>
    /// The null checks run only in this overload; DoExecute passes on whatever the properties hold
    /// at that moment.
    /// </summary>
    public void Execute([NotNull] FileManipulationHistory history, [NotNull] IDeviceController deviceController)
    {
      if (history == null)
      {
        throw new System.ArgumentNullException("history");
      }

      if (deviceController == null)
      {
        throw new System.ArgumentNullException("deviceController");
      }

      this.History = history;
      this.DeviceController = deviceController;
      this.Execute();
    }

    protected override void DoExecute()
    {
      // FileManipulationHistoryManager is settable, so the manager that is used is whichever one
      // is assigned when the command runs.
      this.FileManipulationHistoryManager.RemoveFileManipulationHistory(this.DeviceController, this.History);
    }
  }
}
