/*
 * Attaches an active device to a device controller and brings the device and controller into line
 * with each other. The device is first taken out of its current controller's list. The option
 * version is checked, and the controller's digital I/O count is raised if the device needs more.
 * The device is then added to the new controller, and a missing supply voltage is copied from the
 * controller. Finally, the device is connected to geometrically compatible objects. The device
 * instance returned by the controller's list replaces the one that was passed in, and every later
 * step works on that returned instance.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.Commands
{
  public class AddActiveDeviceToControllerCommand : CommandBase, IAddActiveDeviceToControllerCommand
  {
    public AddActiveDeviceToControllerCommand(IObjectStore objectStore, IActiveDevice activeDevice, IDeviceController deviceController)
      : this(objectStore)
    {
      this.ActiveDevice = activeDevice;
      this.DeviceController = deviceController;
    }

    /// <summary>
    /// The option version check is on by default; set CheckOptionVersion to false before executing
    /// to skip it.
    /// </summary>
    public AddActiveDeviceToControllerCommand(IObjectStore objectStore)
      : base(objectStore)
    {
      this.CheckOptionVersion = true;
    }

    public IActiveDevice ActiveDevice { get; private set; }

    public override string CommandName
    {
      get { return "BelneVel.AddActiveDeviceToControllerCommand"; }
    }

    public IDeviceController DeviceController { get; private set; }

    public IObjectStore ObjectStore
    {
      get { return base.ObjectStore; }
    }

    public bool CheckOptionVersion { get; set; }

    /// <summary>
    /// Stores both arguments in the properties and then hands over to the base Execute, which runs
    /// DoExecute with them.
    /// </summary>
    public void Execute(IDeviceController deviceController, IActiveDevice device)
    {
      this.DeviceController = deviceController;
      this.ActiveDevice = device;
      this.Execute();
    }

    protected override void DoExecute()
    {
      // object.Equals also matches two nulls, so a device that is already on the target controller
      // causes no change.
      if (object.Equals(this.ActiveDevice.Controller, this.DeviceController))
      {
        return;
      }

      // The null-conditional skips removal for a device that has no controller yet.
      this.ActiveDevice.Controller?.ActiveDevices.Remove(this.ActiveDevice);

      if (this.CheckOptionVersion)
      {
        this.CheckOptionVersionConflict();
      }

      this.CheckAndChangeDigitalInputsOutputs();

      var robot = this.ActiveDevice as IKinematicMachine;

      if (robot != null)
      {
        if (robot.IsRobot)
        {
          // Robots go to index 0 of the list, ahead of all other devices; other kinematic machines
          // and plain devices are appended.
          this.ActiveDevice = this.DeviceController.ActiveDevices.Insert(0, robot);
        }
        else
        {
          IKinematicMachine machine = robot;
          // A kinematic machine that is not a robot has its safety drive numbers cleared before it
          // joins the new controller.
          ResetUsedDriveNumber(machine);

          this.ActiveDevice = this.DeviceController.ActiveDevices.Add(machine);
        }
      }
      else
      {
        this.ActiveDevice = this.DeviceController.ActiveDevices.Add(this.ActiveDevice);
      }

      var kinematicMachine = this.ActiveDevice as IKinematicMachine;

      if (kinematicMachine != null)
      {
        var supplyVoltage = kinematicMachine.GetSupplyVoltage();
        if (!supplyVoltage.HasValue)
        {
          var deviceControllerSupplyVoltage = this.DeviceController.GetSupplyVoltage();

          // The voltage is written only when the property already exists, with an "SV" prefix; a
          // controller voltage of 400 becomes "SV400".
          if (kinematicMachine.PropertiesRoot.ContainsProperty("Mada/Krc/SupplyVoltage"))
          {
            kinematicMachine.PropertiesRoot.SetValue("Mada/Krc/SupplyVoltage", $"SV{deviceControllerSupplyVoltage}");
          }
        }
      }

      // The physical objects among the active devices of the device's controller are collected
      // here and passed to ConnectGeometricCompatibleObjectsCommand.
      var containerWithSameName = this.ActiveDevice.Controller?.ActiveDevices.OfType<IPhysicalObject>();
      if (containerWithSameName != null)
      {
        new ConnectGeometricCompatibleObjectsCommand(this.ObjectStore, this.ActiveDevice, containerWithSameName).Execute();
      }
    }

    /// <summary>
    /// Walks every drive of every kinematic node and sets Safety/UsedDriveNumber to 0 where it is
    /// above 0; a missing value reads as 0 and is left unwritten.
    /// </summary>
    private static void ResetUsedDriveNumber(IKinematicMachine activeDevice)
    {
      activeDevice
        .KinematicNodes.SelectMany(k => k.GetDrives())
        .ForEach(drive =>
        {
          if (drive.PropertiesRoot.GetValue<uint>("Safety/UsedDriveNumber", 0u) > 0)
          {
            drive.PropertiesRoot.SetValue("Safety/UsedDriveNumber", 0u);
          }
        });
    }

    private void CheckOptionVersionConflict()
    {
      IOptionDescription option = this.ActiveDevice.GetOptionDescriptionFromActiveDevice(this.ObjectStore);
      if (option == null)
      {
        return;
      }

      // A match requires both the same identifier and the same MinVersion, so a controller that
      // holds a different version of the option still fails. The thrown message names the
      // identifier and that version.
      if (this.DeviceController.Options.FirstOrDefault(o => o.Identifier == option.Identifier && o.MinVersion == option.MinVersion) == null)
      {
        throw new InvalidOperationException("{0} v{1} option is not installed.".FormatInvariant(option.Identifier, option.MinVersion));
      }
    }

    private void CheckAndChangeDigitalInputsOutputs()
    {
      // The MaxCount of the controller's DigitalInputs list is cast to the enum, and the enum's
      // CompareTo orders by underlying value. The controller changes only when the device needs
      // strictly more.
      var maxDigitalInputOutput = (DigitalInputOutputNumbersEnum)this.DeviceController.Resources[PredefinedResourceList.DigitalInputs.ToString()].MaxCount;
      var activeDeviceDigitalInputOutput = this.ActiveDevice.GetDigitalInputsOutputsNumber();
      if (activeDeviceDigitalInputOutput.CompareTo(maxDigitalInputOutput) <= 0)
      {
        return;
      }

      var command = new SetDigitalInputsOutputsNumberToDeviceControllerCommand(this.ObjectStore);
      // Both the inputs list and the outputs list of the controller are resized to the device's
      // count before the info message is logged.
      command.Execute(this.DeviceController, activeDeviceDigitalInputOutput);

      MessageLogger.WriteInfo("General", "MessageOutput.DigitalInputsOutputsNumberChanged", "BelneVel.BrisaLio.Common", this.DeviceController.DisplayName, Convert.ToInt32(activeDeviceDigitalInputOutput), this.ActiveDevice.DisplayName);
    }
  }
}
