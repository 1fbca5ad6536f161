/*
 * Built-in port adding a fixed subslot number and a settable IdSpecified flag.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IPortSubmoduleItemBuiltin : IPortSubmoduleItemBase
    {
        bool IdSpecified { get; set; }

        ushort SubslotNumber { get; }
    }
}
