/*
 * Constant bytes placed at a byte offset, paired with a ByteOffsetSpecified flag.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IConstant : IXmlReadable
    {
        uint ByteOffset          { get; set; }
        bool ByteOffsetSpecified { get; set; }
        byte[] Data               { get; set; }
    }
}
