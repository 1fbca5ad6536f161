/*
 * Three controller main types numbered 0 to 2; None (0) is the default value.
 */
namespace BelneVel.AtomsServices.DeviceControllerServices
{
    public enum ControllerMainType
    {
        None,
        Krc,
        Vkrc
    }
}
