/*
 * Declares a StringValue subclass whose base is given the name HardwareRelease.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class HardwareRelease : StringValue
    {
        public HardwareRelease()
            : base("HardwareRelease")
        {
        }
    }
}
