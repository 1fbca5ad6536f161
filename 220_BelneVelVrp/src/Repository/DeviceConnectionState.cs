/*
 * The connection states a device can report, from Unknown through VrpActive.
 */
namespace BelneVel.Vrp.Repository
{
    public enum DeviceConnectionState
    {
        Unknown,
        None,
        SmartPad,
        OtherVrp,
        VrpConnecting,
        VrpConnected,
        VrpActive,
    }
}
