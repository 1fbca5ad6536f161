/*
 * Names one bit in a data item by its bit offset and text id.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IBitDataItem
    {
        ushort BitOffset { get; }
        string TextId    { get; }
    }
}
