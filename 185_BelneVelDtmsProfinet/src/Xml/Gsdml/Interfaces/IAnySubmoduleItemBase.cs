/*
 * Members shared by the interface and port submodule interfaces that extend this one: identity,
 * text id, record data, IO data and fixed subslot range, filled by ReadXml.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IAnySubmoduleItemBase
    {
        uint SubmoduleIdentNumber { get; }

        string TextId { get; set; }

        IRecordDataList RecordDataList { get; set; }

        string Id { get; set; }

        IIoData GetIoData();

        Range<ushort> FixedInSubslots { get; set; }

        void ReadXml(XmlReader reader);
    }
}
