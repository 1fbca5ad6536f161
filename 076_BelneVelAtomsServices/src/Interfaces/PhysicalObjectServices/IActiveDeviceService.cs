using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Interfaces.PhysicalObjectServices
{
  /// <summary>
  /// Interface holding methods for manipulating Atoms.DeviceModel.ActiveDevice objects
  /// </summary>
  public interface IActiveDeviceService
  {
    /// <summary>
    /// Returns the kinematic machine that contains this device.
    /// </summary>
    IKinematicMachine GetParentKinematicMachine();
  }
}
