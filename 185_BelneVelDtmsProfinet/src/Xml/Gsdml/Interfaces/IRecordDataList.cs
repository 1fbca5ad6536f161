/*
 * Declares an XML-readable list whose only member is a get-only array of parameter record items.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Common;

    public interface IRecordDataList : IXmlReadable
    {
        IParameterRecordDataItem[] ParameterRecordItems { get; }
    }
}
