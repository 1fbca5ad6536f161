/*
 * Saves file manipulation executions for an option onto a device controller. Execute stores the
 * executions, the option description and the controller, and DoExecute passes all three to
 * FileManipulationExecutionAccessor.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to save the file manipulation execution to the device controller.
  /// </summary>
  public class SetFileManipulationExecutionsToDeviceControllerCommand : CommandBase, ISetFileManipulationExecutionsToDeviceControllerCommand
  {
    public SetFileManipulationExecutionsToDeviceControllerCommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    public override string CommandName
    {
      get { return "BelneVel.SetFileManipulationExecutionsToDeviceControllerCommand"; }
    }

    public IEnumerable<FileManipulationExecution> FileManipulationExecutions { get; set; }
    public IOptionDescription OptionDescription { get; set; }
    public IDeviceController DeviceController { get; set; }

    /// <summary>
    /// Sets all three properties and then runs the command; none of the arguments is checked for
    /// null.
    /// </summary>
    public void Execute(IEnumerable<FileManipulationExecution> fileManipulationExecutions, IOptionDescription optionDescription, IDeviceController deviceController)
    {
      this.FileManipulationExecutions = fileManipulationExecutions;
      this.OptionDescription = optionDescription;
      this.DeviceController = deviceController;
      this.Execute();
    }

    protected override void DoExecute()
    {
      // The executions, the option description and the controller are passed in that order,
      // exactly as the properties hold them.
      FileManipulationExecutionAccessor.SetFileManipulationExecutions(this.FileManipulationExecutions, this.OptionDescription, this.DeviceController);
    }
  }
}
