using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    #pragma warning disable IDE1006 // Naming: Property and field names are generated exactly like the XML
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CoEInitCmd : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<CoEInitCmd>
    {
        public ushort odIndex
        {
            get;
            set;
        }

        public byte odSubIndex
        {
            get;
            set;
        }

        public byte[] fdt_binData
        {
            get;
            set;
        }

        public string fdt_name
        {
            get;
            set;
        }

        public bool fixed_1
        {
            get;
            set;
        }

        public bool Equals(CoEInitCmd other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return odIndex == other.odIndex && 
                    odSubIndex == other.odSubIndex && 
                    fdt_binData.EnumerableEqual( other.fdt_binData ) && 
                    string.Equals(fdt_name, other.fdt_name) && 
                    fixed_1 == other.fixed_1 && 
                    completeAccess == other.completeAccess && 
                    Transition.EnumerableEqual( other.Transition );
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CoEInitCmd) obj);
        }

        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.With( HashCode.Init, odIndex )
                .WithMany( fdt_binData )
                .With( fdt_name )
                .With( fixed_1 ).With( completeAccess )
                .WithMany( Transition );
        }

        public static bool operator ==(CoEInitCmd left, CoEInitCmd right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CoEInitCmd left, CoEInitCmd right)
        {
            return !Equals(left, right);
        }

        public bool completeAccess
        {
            get;
            set;
        }

        public Transition[] Transition { get; set; }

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
                SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CoEInitCmd", "x-schema:FDTEtherCATParameterSchema.xml");
                // The method checks if the reader is initialized as IsEmptyElement hence the
                // following variable *must* be declared *before* accessing any attribute or reading
                bool isEmptyOrElementUsedValuesOnly = reader.IsEmptyElement;
                bool odIndex_Expected = false;
                bool odSubIndex_Expected = false;
                bool fixed_1_Expected = false;
                bool completeAccess_Expected = false;
                for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                        ;
                    case @"odIndex":
                        {
                            odIndex = System.UInt16.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            odIndex_Expected = true;
                            continue;
                        }
                        ;
                    case @"odSubIndex":
                        {
                            odSubIndex = System.Byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            odSubIndex_Expected = true;
                            continue;
                        }
                        ;
                    case @"fdt:binData":
                        {
                            fdt_binData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                            continue;
                        }
                        ;
                    case @"fdt:name":
                        {
                            fdt_name = string.Intern(reader.Value);
                            continue;
                        }
                        ;
                    case @"fixed":
                        {
                            fixed_1 = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            fixed_1_Expected = true;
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

                SerializerHelper.ExpectAttribute(!odIndex_Expected, "odIndex");
                SerializerHelper.ExpectAttribute(!odSubIndex_Expected, "odSubIndex");
                SerializerHelper.ExpectAttribute(fdt_binData == null, "binData");
                SerializerHelper.ExpectAttribute(fdt_name == null, "name");
                SerializerHelper.ExpectAttribute(!fixed_1_Expected, "fixed");
                SerializerHelper.ExpectAttribute(!completeAccess_Expected, "completeAccess");
                List<Transition> __TransitionList = new List<Transition>();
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
                            case @"Transition":
                                {
                                    SerializerHelper.ReadNew(__TransitionList, reader);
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
                this.Transition = __TransitionList.ToArray();
            }

            /// <summary>
            /// Serializes the object to the specified XmlWriter
            /// </summary>
            /// <param name="writer">The XmlWriter</param>
            public void WriteXml(System.Xml.XmlWriter writer)
            {
                writer.WriteStartElement("CoEInitCmd", "x-schema:FDTEtherCATParameterSchema.xml");
                writer.WriteAttributeString("odIndex", null, odIndex.ToString( System.Globalization.CultureInfo.InvariantCulture ));
                writer.WriteAttributeString("odSubIndex", null, odSubIndex.ToString( System.Globalization.CultureInfo.InvariantCulture ));
                writer.WriteAttributeString("binData", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToHexBinary(fdt_binData));
                writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", fdt_name);
                writer.WriteAttributeString("fixed", null, SerializerHelper.ToString(fixed_1));
                writer.WriteAttributeString("completeAccess", null, SerializerHelper.ToString(completeAccess));
                SerializerHelper.WriteXml(Transition, writer);
                writer.WriteEndElement();
            }

    }
}
