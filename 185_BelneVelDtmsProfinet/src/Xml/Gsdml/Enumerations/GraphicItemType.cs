/*
 * Graphic item kinds; Unknown is first, so it is the zero default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum GraphicItemType
    {
        Unknown,
        DeviceSymbol,
        DeviceIcon
    }
}
