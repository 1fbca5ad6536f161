/*
 * Saves a device controller's file manipulation history together with an option version. The work
 * is delegated to the injected IFileManipulationHistoryManager. Execute rejects a null history,
 * controller or version and then stores all three before running.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using System;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to save the file manipulation history.
  /// </summary>
  public class SaveFileManipulationHistoryCommand : CommandBase, ISaveFileManipulationHistoryCommand
  {
    public SaveFileManipulationHistoryCommand(IObjectStore objectStore, IFileManipulationHistoryManager fileManipulationHistoryManager)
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
    /// The version passed alongside the history when it is saved; Execute requires it to be
    /// non-null.
    /// </summary>
    public Version OptionVersion { get; set; }

    /// <summary>
    /// Arguments are checked in order (history, controller, version), so the first null one names
    /// the ArgumentNullException, and no property changes when a check fails.
    /// </summary>
    public void Execute([NotNull] FileManipulationHistory history, [NotNull] IDeviceController deviceController, System.Version optionVersion)
    {
      if (history == null)
      {
        throw new System.ArgumentNullException("history");
      }

      if (deviceController == null)
      {
        throw new System.ArgumentNullException("deviceController");
      }

      if (optionVersion == null)
      {
        throw new System.ArgumentNullException("optionVersion");
      }

      this.History = history;
      this.DeviceController = deviceController;
      this.OptionVersion = optionVersion;
      this.Execute();
    }

    protected override void DoExecute()
    {
      // The three properties are passed to the manager as they stand; the null checks in Execute
      // do not cover values set directly on the properties.
      this.FileManipulationHistoryManager.SaveFileManipulationHistory(this.DeviceController, this.History, this.OptionVersion);
    }
  }
}
