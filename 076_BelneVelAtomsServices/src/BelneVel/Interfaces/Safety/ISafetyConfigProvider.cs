/*
 * Gets a device controller's safety configuration, either as data access objects or as a
 * descriptor.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.Safety;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyConfigProvider
    {
        ISafetyConfigDataAccess GetSafetyConfiguration(IDeviceController deviceController);
        ISafetyConfigDescriptor GetSafetyConfigDescriptor(IDeviceController deviceController);
    }
}
