/*
 * Holds a controller's safety settings: a safety id, two independence flags and the safety device
 * descriptions it owns. IDeviceController.SafetyDescription owns one of these.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;

    public interface IControllerSafetyDescription : IDomainObject
    {
        [Composition]
        IDomainObjectList<ISafetyDeviceDescription> SafetyDevices { get; set; }

        [Persistent]
        int SafetyId { get; set; }

        [Persistent]
        bool IndependentEmergencyStop { get; set; }

        [Persistent]
        bool IndependentOperatorSafety { get; set; }
    }
}
