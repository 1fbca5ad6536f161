namespace BelneVel.Dtms.Common.Xml.FDTOperationPhaseSchema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTOperationPhaseRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public operationPhase operationPhase { get; set; }

        public static FDTOperationPhaseRoot Parse(string value) {
            return SerializerHelper.Parse<FDTOperationPhaseRoot>(value);
        }

        public static FDTOperationPhaseRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTOperationPhaseRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDT", @"x-schema:FDTOperationPhaseSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            bool found_V_operationPhase = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"operationPhase":
                        this.operationPhase = EnumerationHelper.ParseoperationPhase(string.Intern(reader.Value));
                        found_V_operationPhase = true;
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(!found_V_operationPhase, @"operationPhase");

            if (!isEmpty) {
                while(reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;

                        case System.Xml.XmlNodeType.Comment:
                            break;

                        case System.Xml.XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            
            writer.WriteStartElement(@"FDT", @"x-schema:FDTOperationPhaseSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"operationPhase", null, EnumerationHelper.ToString(this.operationPhase));
            writer.WriteEndElement();
        }
    }
    internal static class EnumerationHelper {
        internal static operationPhase ParseoperationPhase(string value) {
            switch(value) {
                case @"notSupported":
                    return operationPhase.notSupported;
                
                case @"engineering":
                    return operationPhase.engineering;
                
                case @"commissioning":
                    return operationPhase.commissioning;
                
                case @"runtime":
                    return operationPhase.runtime;
                
                case @"service":
                    return operationPhase.service;
                
                default:
                    throw new System.InvalidOperationException(value + @" is invalid for operationPhase");
            }
        }
        
        internal static string ToString(this operationPhase value) {
            switch(value) {
                case operationPhase.notSupported:
                    return @"notSupported";
                
                case operationPhase.engineering:
                    return @"engineering";
                
                case operationPhase.commissioning:
                    return @"commissioning";
                
                case operationPhase.runtime:
                    return @"runtime";

                case operationPhase.service:
                    return @"service";
                
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo operationPhase");
            }
        }
    }
}
