/*
 * One direction of process data, whose data items are filled by ReadXml.
 */
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IProcessData
    {
        void ReadXml(XmlReader reader);

        IDataItem[] DataItems { get; }
    }
}
