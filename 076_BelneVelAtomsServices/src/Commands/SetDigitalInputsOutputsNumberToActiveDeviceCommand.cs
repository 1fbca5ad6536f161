/*
 * Writes a digital inputs/outputs count onto an active device by setting its "IOCount" property
 * from the enum passed to Execute.
 */
using System;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
  public class SetDigitalInputsOutputsNumberToActiveDeviceCommand : CommandBase, ISetDigitalInputsOutputsNumberToActiveDeviceCommand
  {
    public SetDigitalInputsOutputsNumberToActiveDeviceCommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    public IActiveDevice ActiveDevice { get; private set; }

    public DigitalInputOutputNumbersEnum DigitalInputsOutputsNumber { get; private set; }

    public void Execute(IActiveDevice activeDevice, DigitalInputOutputNumbersEnum digitalInputsOutputsNumber)
    {
      this.ActiveDevice = activeDevice;
      this.DigitalInputsOutputsNumber = digitalInputsOutputsNumber;
      this.Execute();
    }

    public override string CommandName
    {
      get { return "BelneVel.SetDigitalInputsOutputsNumberToActiveDeviceCommand"; }
    }

    protected override void DoExecute()
    {
      // The device is checked here rather than in Execute, so a null device fails when the command
      // runs, and the message carries the runtime type name.
      if (this.ActiveDevice == null)
      {
        throw new InvalidOperationException("Cannot execute command '{0}' on null ActiveDevice.".FormatInvariant(this.GetType().Name));
      }

      // The enum value itself is stored, not its integer value.
      this.ActiveDevice.SetProperty("IOCount", this.DigitalInputsOutputsNumber);
    }
  }
}
