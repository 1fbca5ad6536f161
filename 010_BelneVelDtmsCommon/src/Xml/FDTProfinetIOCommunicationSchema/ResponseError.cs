using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema {
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ResponseError : IXmlSerializable, IXmlWritable, IXmlReadable {
        public byte errorDecode { get; set; }

        public byte errorCode1 { get; set; }

        public byte errorCode2 { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ResponseError", "x-schema:FDTProfinetIOCommunicationSchema.xml");

            var isEmpty = reader.IsEmptyElement;
            var received0 = false;
            var received1 = false;
            var received2 = false;

            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                switch (attributeKey) {
                    case "xmlns": continue;
                    case "errorDecode": {
                            errorDecode = byte.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            received0 = true;
                            continue;
                        }
                    case "errorCode1": {
                            errorCode1 = byte.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            received1 = true;
                            continue;
                        }
                    case "errorCode2": {
                            errorCode2 = byte.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            received2 = true;
                            continue;
                        }
                }
                if (reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!received0, "errorDecode");
            SerializerHelper.ExpectAttribute(!received1, "errorCode1");
            SerializerHelper.ExpectAttribute(!received2, "errorCode2");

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
            writer.WriteStartElement("ResponseError", "x-schema:FDTProfinetIOCommunicationSchema.xml");

            //errorDecode
            writer.WriteAttributeString("errorDecode", null, this.errorDecode.ToString(CultureInfo.InvariantCulture));

            //errorCode1
            writer.WriteAttributeString("errorCode1", null, this.errorCode1.ToString(CultureInfo.InvariantCulture));

            //errorCode2
            writer.WriteAttributeString("errorCode2", null, this.errorCode2.ToString(CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }
    }
}
