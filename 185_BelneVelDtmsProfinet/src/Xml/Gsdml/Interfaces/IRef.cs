/*
 * Declares one referenced value inside a record: its data type, default value, allowed range, text
 * id, changeable and visible flags, and its position given by byte offset, bit offset and bit
 * length.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;

    public interface IRef
    {
        #region Properties

        bool Visible { get; set; }

        ProfinetDataType DataType { get; set; }

        object DefaultValue { get; set; }

        string ValueItemTarget { get; set; }

        Range<double> AllowedValues { get; set; }

        string TextId { get; set; }

        bool Changeable { get; set; }

        int BitLength { get; set; }

        ushort BitOffset { get; set; }

        ushort ByteOffset { get; set; }

        /// <summary>
        /// Length and LengthSpecified are get-only, so unlike the offsets they cannot be assigned
        /// through this interface.
        /// </summary>
        ushort Length { get; }

        bool LengthSpecified { get; }

        /// <summary>
        /// DataType is a value type, so this flag is what tells an explicit data type apart from
        /// the default one.
        /// </summary>
        bool DataTypeSpecified { get; set; }

        #endregion
    }
}
