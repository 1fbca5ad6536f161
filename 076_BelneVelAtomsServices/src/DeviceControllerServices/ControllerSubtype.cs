/*
 * Five controller subtypes numbered 0 to 4; None (0) is the default value.
 */
namespace BelneVel.AtomsServices.DeviceControllerServices
{
    public enum ControllerSubtype
    {
        None,
        Compact,
        Smallsize,
        Smallsize2,
        Micro
    }
}
