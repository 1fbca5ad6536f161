/*
 * Holds the XML namespace that these GSDML readers expect on their elements.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    internal class Constants
    {
        public const string ProfinetNamespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile";
    }
}
