using System;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    #pragma warning disable IDE1006 // Naming: Property and field names are generated exactly like the XML
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CoE : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<CoE>
    {
        /// <remarks/>
        public bool downloadPdoAssign
        {
            get;
            set;
        }

        public bool Equals(CoE other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return downloadPdoAssign == other.downloadPdoAssign 
                    && downloadPdoConfig == other.downloadPdoConfig
                    && completeAccess == other.completeAccess
                    && CoEInitCmd.EnumerableEqual( other.CoEInitCmd );
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CoE) obj);
        }

        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.With( HashCode.Init, downloadPdoAssign )
                .With( downloadPdoAssign ).With( completeAccess )
                .WithMany( CoEInitCmd );
        }

        public static bool operator ==(CoE left, CoE right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CoE left, CoE right)
        {
            return !Equals(left, right);
        }

        /// <remarks/>
        public bool downloadPdoConfig
        {
            get;
            set;
        }

        /// <remarks/>
        public bool completeAccess
        {
            get;
            set;
        }

        /// <remarks/>
        public CoEInitCmd[] CoEInitCmd { get; set; }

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
                SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CoE", "x-schema:FDTEtherCATParameterSchema.xml");
                // The method checks if the reader is initialized as IsEmptyElement hence the
                // following variable *must* be declared *before* accessing any attribute or reading
                bool isEmptyOrElementUsedValuesOnly = reader.IsEmptyElement;
                bool downloadPdoAssign_Expected = false;
                bool downloadPdoConfig_Expected = false;
                bool completeAccess_Expected = false;
                for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                        ;
                    case @"downloadPdoAssign":
                        {
                            downloadPdoAssign = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            downloadPdoAssign_Expected = true;
                            continue;
                        }
                        ;
                    case @"downloadPdoConfig":
                        {
                            downloadPdoConfig = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            downloadPdoConfig_Expected = true;
                            continue;
                        }
                        ;
                    case @"completeAccess":
                        {
                            completeAccess = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            completeAccess_Expected = true;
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

                SerializerHelper.ExpectAttribute(!downloadPdoAssign_Expected, "downloadPdoAssign");
                SerializerHelper.ExpectAttribute(!downloadPdoConfig_Expected, "downloadPdoConfig");
                SerializerHelper.ExpectAttribute(!completeAccess_Expected, "completeAccess");
                System.Collections.Generic.List<CoEInitCmd> __CoEInitCmdList = new System.Collections.Generic.List<CoEInitCmd>();
                bool endReached = false;
                if (!isEmptyOrElementUsedValuesOnly)
                {
                    while (!endReached && reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            endReached = true;
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                            case @"CoEInitCmd":
                                {
                                    SerializerHelper.ReadNew(__CoEInitCmdList, reader);
                                    break;
                                }
                                ;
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
                this.CoEInitCmd = __CoEInitCmdList.ToArray();
            }

            /// <summary>
            /// Serializes the object to the specified XmlWriter
            /// </summary>
            /// <param name="writer">The XmlWriter</param>
            public void WriteXml(System.Xml.XmlWriter writer)
            {
                writer.WriteStartElement("CoE", "x-schema:FDTEtherCATParameterSchema.xml");
                writer.WriteAttributeString("downloadPdoAssign", null, SerializerHelper.ToString(downloadPdoAssign));
                writer.WriteAttributeString("downloadPdoConfig", null, SerializerHelper.ToString(downloadPdoConfig));
                writer.WriteAttributeString("completeAccess", null, SerializerHelper.ToString(completeAccess));
                SerializerHelper.WriteXml(CoEInitCmd, writer);
                writer.WriteEndElement();
            }

    }
}
