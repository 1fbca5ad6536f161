/*
 * Declares a writable version element whose only member is a settable Crc.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Ippnio1;

    public interface IIppnioVersion : IXmlWritable
    {
        Crc Crc { get; set; }
    }
}
