/*
 * Two values with aliases: IoDevice and IoAr equal Single (0), while IoController and IoArCr equal
 * Shared (1).
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum DeviceType
    {
        Single,
        Shared,
        IoDevice = Single,
        IoController = Shared,
        IoAr = Single,
        IoArCr = Shared,
    }
}
