/*
 * Declares an XML-readable item that holds IRef entries and a ushort user structure identifier,
 * with a flag telling whether that identifier is present.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Common;

    public interface IUnitDiagTypeItem : IXmlReadable
    {
        IRef[] Refs { get; set; }

        ushort UserStructureIdentifier { get; set; }

        bool UserStructureIdentifierSpecified { get; set; }
    }
}
