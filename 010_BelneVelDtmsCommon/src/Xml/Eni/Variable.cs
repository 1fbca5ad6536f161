/*
 * Maps a Variable XML element whose child elements Name, Comment, DataType, BitSize and BitOffs
 * fill the matching properties. ReadXml first checks the element's attributes, allowing only
 * namespace and schema-location ones, and then reads child elements until Read returns an end
 * element. WriteXml writes the same children back. Null strings are skipped, and each integer is
 * written only when its Specified flag is set, so a read followed by a write keeps which integers
 * were present.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni {
    public class Variable : IXmlSerializable, IXmlReadable, IXmlWritable {
        public string Name { get; set; }

        public string Comment { get; set; }

        public string DataType { get; set; }

        public int BitSize { get; set; }

        /// <summary>
        /// ReadXml sets this flag only when a BitSize element is seen. WriteXml tests the flag, not
        /// the value, so a BitSize of 0 with the flag false is left out, while 0 with the flag true
        /// is written.
        /// </summary>
        public bool BitSizeSpecified { get; set; }

        public int BitOffs { get; set; }

        public bool BitOffsSpecified { get; set; }

        public XmlSchema GetSchema() {
            // No schema is supplied here, so the element shape is checked by hand in ReadXml.
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Variable");

            // Captured before the attribute loop. Once MoveToAttribute runs, the reader sits on an
            // attribute node, and IsEmptyElement reports false there.
            var isEmpty = reader.IsEmptyElement;

            // No attribute sets a property. Every attribute other than xmlns, the two xsi
            // schema-location names or an xmlns-prefixed declaration is passed to
            // UnexpectedAttribute.
            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                if (
                    (attributeKey != "xmlns") &&
                    (attributeKey != "xsi:schemaLocation") &&
                    (attributeKey != "xsi:noNamespaceSchemaLocation") &&
                    (reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            if (!isEmpty) {
                // Read moves off the last visited attribute to the first child node.
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                string elementKey = reader.LocalName;
                                // Matching uses LocalName, so a prefixed child such as p:Name is
                                // treated the same as Name.
                                switch (elementKey) {
                                    case ("Name"): {
                                            Name = reader.ReadString();
                                            break;
                                        }
                                    case ("Comment"): {
                                            Comment = reader.ReadString();
                                            break;
                                        }
                                    case ("DataType"): {
                                            DataType = reader.ReadString();
                                            break;
                                        }
                                    case ("BitSize"): {
                                            // Parsed with the invariant culture, so "42" gives 42
                                            // whatever the thread culture is. Text that is not an
                                            // integer, or is out of int range, makes int.Parse
                                            // throw.
                                            BitSize = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                            BitSizeSpecified = true;
                                            break;
                                        }
                                    case ("BitOffs"): {
                                            BitOffs = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                            BitOffsSpecified = true;
                                            break;
                                        }
                                    default: {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }
                                break;
                            }
                        // Comments and whitespace are skipped. Any other node type, such as bare
                        // text inside Variable, goes to UnexpectedNodeType.
                        case XmlNodeType.Comment: {
                                continue;
                            }
                        case XmlNodeType.Whitespace: {
                                continue;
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
            writer.WriteStartElement("Variable");

            //Name
            if (this.Name != null) {
                SerializerHelper.WriteElement(writer, "Name", this.Name);
            }

            //Comment
            if (this.Comment != null) {
                // Only Comment goes through the CDATA writer. ReadString concatenates CDATA
                // content, so the read side still recovers the text.
                SerializerHelper.WriteElementCData(writer, "Comment", this.Comment);
            }

            //DataType
            if (this.DataType != null) {
                SerializerHelper.WriteElement(writer, "DataType", this.DataType);
            }

            //BitSize
            if (this.BitSizeSpecified) {
                SerializerHelper.WriteElement(writer, "BitSize", this.BitSize);
            }

            //BitOffs
            if (this.BitOffsSpecified) {
                SerializerHelper.WriteElement(writer, "BitOffs", this.BitOffs);
            }

            writer.WriteEndElement();
        }
    }
}
