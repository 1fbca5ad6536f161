/*
 * Krc5 is pinned to 20, so the values from 2 to 19 have no name.
 */
namespace BelneVel.AtomsServices.DeviceControllerServices
{
    public enum ControllerGenerationType
    {
        Undefined,
        Krc4,
        Krc5 = 20
    }
}
