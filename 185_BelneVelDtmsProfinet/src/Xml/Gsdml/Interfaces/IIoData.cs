/*
 * Input and output process data of a submodule, plus IoCsLength and IoPsLength.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IIoData : IXmlReadable
    {
        IProcessData Input { get; set; }
        IProcessData Output { get; set; }
        ushort IoCsLength { get; }
        ushort IoPsLength { get; }
    }
}
