using System;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Transition : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<Transition>
    {
        /// <remarks/>
        public transitionType transitionType
        {
            get;
            set;
        }

        public bool Equals(Transition other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return transitionType == other.transitionType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Transition) obj);
        }

        public override int GetHashCode()
        {
            return (int) transitionType;
        }

        public static bool operator ==(Transition left, Transition right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Transition left, Transition right)
        {
            return !Equals(left, right);
        }

            /// <summary/>
            public System.Xml.Schema.XmlSchema GetSchema()
            {
                return null;
            }

            /// <summary>
            /// Reads the object from the specified XmlReader
            /// </summary>
            /// <param name="reader">The XmlReader</param>
            public void ReadXml(System.Xml.XmlReader reader)
            {
                SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Transition", "x-schema:FDTEtherCATParameterSchema.xml");
                // The method checks if the reader is initialized as IsEmptyElement hence the
                // following variable *must* be declared *before* accessing any attribute or reading
                bool isEmptyOrElementUsedValuesOnly = reader.IsEmptyElement;
                bool transitionType_Expected = false;
                for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                        ;
                    case @"transitionType":
                        {
                            this.transitionType = EnumerationHelper.ParsetransitionType(string.Intern(reader.Value));
                            transitionType_Expected = true;
                            continue;
                        }
                        ;
                    default:
                        {
                            if (reader.Prefix == @"xmlns")
                            {
                                continue;
                            }
                            SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                        ;
                    }
                }

                SerializerHelper.ExpectAttribute(!transitionType_Expected, "transitionType");
                if (!isEmptyOrElementUsedValuesOnly)
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            return;
                        }
                        ;
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                            default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                                ;
                            }
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Comment:
                        {
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            break;
                        }
                        ;
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                        ;
                        }
                    }
                }
            }

            /// <summary>
            /// Serializes the object to the specified XmlWriter
            /// </summary>
            /// <param name="writer">The XmlWriter</param>
            public void WriteXml(System.Xml.XmlWriter writer)
            {
                writer.WriteStartElement("Transition", "x-schema:FDTEtherCATParameterSchema.xml");
                writer.WriteAttributeString("transitionType", null, EnumerationHelper.ToString(this.transitionType));
                writer.WriteEndElement();
            }

    }
}
