/*
 * Maps an IOChannel element that carries all its data in attributes, each with a Specified flag,
 * and accepts no child elements. ReadXml turns the Direction and DataType text into enum values
 * through EnumHelper's Parse methods, and reads the numeric attributes with SerializerHelper's
 * unsigned readers. WriteXml writes each flagged attribute back, using EnumHelper's ToXmlString
 * extensions for the two enums. Text or enum values that EnumHelper does not recognise go to
 * SerializerHelper.Unexpected with a fallback value, so a read followed by a write only returns
 * the same text for spellings EnumHelper knows.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Kdml {
    public class IOChannel : IXmlSerializable, IXmlReadable, IXmlWritable {
        public string Name { get; set; }

        public bool NameSpecified { get; set; }

        public Direction Direction { get; set; }

        public bool DirectionSpecified { get; set; }

        public IecDataType DataType { get; set; }

        public bool DataTypeSpecified { get; set; }

        /// <summary>
        /// ByteOffset, BitOffset and BitLength are stored independently, and no code here checks
        /// them against one another or against DataType.
        /// </summary>
        public uint ByteOffset { get; set; }

        public bool ByteOffsetSpecified { get; set; }

        public uint BitOffset { get; set; }

        public bool BitOffsetSpecified { get; set; }

        public uint BitLength { get; set; }

        public bool BitLengthSpecified { get; set; }

        /// <summary>
        /// Held as ulong, unlike the uint offsets, and read with the ULong helper.
        /// </summary>
        public ulong CalibrationFactor { get; set; }

        public bool CalibrationFactorSpecified { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IOChannel");

            var isEmpty = reader.IsEmptyElement;

            // Attributes are visited from last to first. The order does not matter, because each
            // name sets its own property.
            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                switch (attributeKey) {
                    case "xmlns": continue;
                    case "Name": {
                            Name = reader.ReadContentAsString();
                            NameSpecified = true;
                            continue;
                        }
                    case "Direction": {
                            // The Specified flag is set even when ParseDirection falls back to
                            // Direction.Unknown. For example, "input" in lower case gives Unknown
                            // with the flag true, and WriteXml later passes Unknown to
                            // ToXmlString, which goes to Unexpected.
                            this.Direction = EnumHelper.ParseDirection(reader.ReadContentAsString());
                            DirectionSpecified = true;
                            continue;
                        }
                    case "DataType": {
                            // Same pattern as Direction. An unrecognised spelling gives the
                            // Unknown fallback with DataTypeSpecified still true.
                            DataType = EnumHelper.ParseDataType(reader.ReadContentAsString());
                            DataTypeSpecified = true;
                            continue;
                        }
                    case "ByteOffset": {
                            // ByteOffset, BitOffset and BitLength all read through the same
                            // unsigned-int helper, so a negative value cannot be stored in these
                            // fields.
                            ByteOffset = SerializerHelper.ReadContentAsUInt(reader);
                            ByteOffsetSpecified = true;
                            continue;
                        }
                    case "BitOffset": {
                            BitOffset = SerializerHelper.ReadContentAsUInt(reader);
                            BitOffsetSpecified = true;
                            continue;
                        }
                    case "BitLength": {
                            BitLength = SerializerHelper.ReadContentAsUInt(reader);
                            BitLengthSpecified = true;
                            continue;
                        }
                    case "CalibrationFactor": {
                            CalibrationFactor = SerializerHelper.ReadContentAsULong(reader);
                            CalibrationFactorSpecified = true;
                            continue;
                        }
                }
                if (reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // No child elements are defined. Any element child goes to UnexpectedElement, and only
            // comments and whitespace pass quietly.
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                string elementKey = reader.LocalName;
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment: {
                                break;
                            }
                        case XmlNodeType.Whitespace: {
                                break;
                            }
                        default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("IOChannel");

            //Name
            if (this.NameSpecified) {
                SerializerHelper.WriteAttribute(writer, "Name", this.Name);
            }

            //Direction
            if (this.DirectionSpecified) {
                // The enum is turned to text through the EnumHelper extension, so only Input and
                // Output produce a normal attribute value.
                SerializerHelper.WriteAttribute(writer, "Direction", this.Direction.ToXmlString());
            }

            //DataType
            if (this.DataTypeSpecified) {
                SerializerHelper.WriteAttribute(writer, "DataType", this.DataType.ToXmlString());
            }

            //ByteOffset
            if (this.ByteOffsetSpecified) {
                SerializerHelper.WriteAttribute(writer, "ByteOffset", this.ByteOffset);
            }

            //BitOffset
            if (this.BitOffsetSpecified) {
                SerializerHelper.WriteAttribute(writer, "BitOffset", this.BitOffset);
            }

            //BitLength
            if (this.BitLengthSpecified) {
                SerializerHelper.WriteAttribute(writer, "BitLength", this.BitLength);
            }

            //CalibrationFactor
            if (this.CalibrationFactorSpecified) {
                SerializerHelper.WriteAttribute(writer, "CalibrationFactor", this.CalibrationFactor);
            }

            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// Holds the text mapping for the two enums. ToXmlString is used as an extension on the enum
    /// values in WriteXml, and the Parse methods are called from ReadXml.
    /// </summary>
    internal static class EnumHelper {
        public static string ToXmlString(this Direction direction) {
            switch (direction) {
                case Direction.Input: {
                        return "Input";
                    }
                case Direction.Output: {
                        return "Output";
                    }
                default: {
                        // Enum values other than Input and Output get "Unknown" as the fallback
                        // text passed to Unexpected.
                        return SerializerHelper.Unexpected<string>("Unknown", direction);
                    }
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "Input" and "Output" map to their members, and
        /// every other string goes to Unexpected with Direction.Unknown.
        /// </summary>
        public static Direction ParseDirection(string value) {
            switch (value) {
                case "Input": {
                        return Direction.Input;
                    }
                case "Output": {
                        return Direction.Output;
                    }
                default: {
                        return SerializerHelper.Unexpected<Direction>(Direction.Unknown, value);
                    }
            }
        }

        /// <summary>
        /// Except for DATEANDTIME, every case returns the member's own name, so its output reads
        /// back through ParseDataType to the same member.
        /// </summary>
        public static string ToXmlString(this IecDataType dataType) {
            switch (dataType) {
                case IecDataType.BOOL: {
                        return "BOOL";
                    }
                case IecDataType.BYTE: {
                        return "BYTE";
                    }
                case IecDataType.DATE: {
                        return "DATE";
                    }
                case IecDataType.DATEANDTIME: {
                        // Written as "DATETIME"; ParseDataType accepts this as well as
                        // "DATEANDTIME".
                        return "DATETIME";
                    }
                case IecDataType.DINT: {
                        return "DINT";
                    }
                case IecDataType.DWORD: {
                        return "DWORD";
                    }
                case IecDataType.INT: {
                        return "INT";
                    }
                case IecDataType.LINT: {
                        return "LINT";
                    }
                case IecDataType.LREAL: {
                        return "LREAL";
                    }
                case IecDataType.LWORD: {
                        return "LWORD";
                    }
                case IecDataType.REAL: {
                        return "REAL";
                    }
                case IecDataType.SINT: {
                        return "SINT";
                    }
                case IecDataType.STRING: {
                        return "STRING";
                    }
                case IecDataType.TIME: {
                        return "TIME";
                    }
                case IecDataType.TIMEOFDAY: {
                        return "TIMEOFDAY";
                    }
                case IecDataType.UDINT: {
                        return "UDINT";
                    }
                case IecDataType.UINT: {
                        return "UINT";
                    }
                case IecDataType.ULINT: {
                        return "ULINT";
                    }
                case IecDataType.UNKNOWN: {
                        return "UNKNOWN";
                    }
                case IecDataType.USINT: {
                        return "USINT";
                    }
                case IecDataType.WORD: {
                        return "WORD";
                    }
                case IecDataType.WSTRING: {
                        return "WSTRING";
                    }
                default: {
                        return SerializerHelper.Unexpected<string>("Unknown", dataType);
                    }
            }
        }

        /// <summary>
        /// Recognises the same spellings as ToXmlString, and also "DATEANDTIME". Any
        /// other string goes to SerializerHelper.Unexpected with IecDataType.Unknown as the
        /// fallback.
        /// </summary>
        public static IecDataType ParseDataType(string value) {
            // A value read as "DATEANDTIME" comes back as IecDataType.DATEANDTIME, and ToXmlString
            // then writes it as "DATETIME", so the round trip changes the text but not the value.
            switch (value) {
                case "BOOL": {
                        return IecDataType.BOOL;
                    }
                case "BYTE": {
                        return IecDataType.BYTE;
                    }
                case "DATE": {
                        return IecDataType.DATE;
                    }
                case "DATETIME":
                case "DATEANDTIME": {
                        return IecDataType.DATEANDTIME;
                    }
                case "DINT": {
                        return IecDataType.DINT;
                    }
                case "DWORD": {
                        return IecDataType.DWORD;
                    }
                case "INT": {
                        return IecDataType.INT;
                    }
                case "LINT": {
                        return IecDataType.LINT;
                    }
                case "LREAL": {
                        return IecDataType.LREAL;
                    }
                case "LWORD": {
                        return IecDataType.LWORD;
                    }
                case "REAL": {
                        return IecDataType.REAL;
                    }
                case "SINT": {
                        return IecDataType.SINT;
                    }
                case "STRING": {
                        return IecDataType.STRING;
                    }
                case "TIME": {
                        return IecDataType.TIME;
                    }
                case "TIMEOFDAY": {
                        return IecDataType.TIMEOFDAY;
                    }
                case "UDINT": {
                        return IecDataType.UDINT;
                    }
                case "ULINT": {
                        return IecDataType.ULINT;
                    }
                // The text "UNKNOWN" maps to the member IecDataType.UNKNOWN. Unrecognised text
                // instead falls back to IecDataType.Unknown, a separately named member.
                case "UNKNOWN": {
                        return IecDataType.UNKNOWN;
                    }
                case "UINT": {
                        return IecDataType.UINT;
                    }
                case "USINT": {
                        return IecDataType.USINT;
                    }
                case "WORD": {
                        return IecDataType.WORD;
                    }
                case "WSTRING": {
                        return IecDataType.WSTRING;
                    }
                default: {
                        // Matching is case-sensitive, so "Bool" or "bool" lands here rather than
                        // on BOOL.
                        return SerializerHelper.Unexpected<IecDataType>(IecDataType.Unknown, value);
                    }
            }
        }
    }
}
