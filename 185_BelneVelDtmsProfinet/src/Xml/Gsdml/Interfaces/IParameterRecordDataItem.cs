/*
 * A parameter record: index with a Specified flag, length, name, refs and constant bytes.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IParameterRecordDataItem
    {
        ushort           Index { get; }
        IRef[]          Refs { get; }
        ITextReference   Name { get; }
        bool           IndexSpecified { get; }
        ushort           Length { get; }
        IConstant[]      Consts { get; }
    }
}
