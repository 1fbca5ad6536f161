/*
 * One data item of input or output process data: type, length, text id and optional bit breakdown,
 * with Specified flags beside the values that can be absent.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IDataItem
    {
        ProfinetDataType DataType { get; }
        bool UseAsBits { get; set; }
        IBitDataItem[] BitDataItems { get; set; }
        ushort Length { get; set; }
        string TextId { get; }

        bool DataTypeSpecified { get; }

        bool UseAsBitsSpecified { get; set; }
        bool LengthSpecified { get; set; }
    }
}
