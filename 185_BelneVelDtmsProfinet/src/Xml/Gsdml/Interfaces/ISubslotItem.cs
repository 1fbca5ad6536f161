/*
 * Pairs a uint subslot number with the text id that labels it.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface ISubslotItem
    {
        uint SubslotNumber { get; }

        string TextId { get; }
    }
}
