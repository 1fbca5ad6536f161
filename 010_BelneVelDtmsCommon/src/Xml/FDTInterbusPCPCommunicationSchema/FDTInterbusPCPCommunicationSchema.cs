namespace BelneVel.Dtms.Common.Xml.FDTInterbusPCPCommunicationSchema
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ConnectRequest : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string fdt_nodeId
        {
            get;
            set;
        }

        public byte systemNumber
        {
            get;
            set;
        }

        public byte segmentNumber
        {
            get;
            set;
        }

        public byte positionNumber
        {
            get;
            set;
        }

        public byte password
        {
            get;
            set;
        }

        public byte accessGroup
        {
            get;
            set;
        }

        public string fdt_systemTag
        {
            get;
            set;
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ConnectRequest", @"x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool emptyElement = reader.IsEmptyElement;
            var _systemNumberSpecified = false;
            var _segmentNumberSpecified = false;
            var _positionNumberSpecified = false;
            var _passwordSpecified = false;
            var _accessGroupSpecified = false;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case @"xmlns":
                        {
                            break;
                        }
                    case @"fdt:nodeId":
                        {
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        }
                    case @"systemNumber":
                        {
                            this.systemNumber = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _systemNumberSpecified = true;
                            break;
                        }
                    case @"segmentNumber":
                        {
                            this.segmentNumber = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _segmentNumberSpecified = true;
                            break;
                        }
                    case @"positionNumber":
                        {
                            this.positionNumber = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _positionNumberSpecified = true;
                            break;
                        }
                    case @"password":
                        {
                            this.password = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _passwordSpecified = true;
                            break;
                        }
                    case @"accessGroup":
                        {
                            this.accessGroup = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _accessGroupSpecified = true;
                            break;
                        }
                    case @"fdt:systemTag":
                        {
                            this.fdt_systemTag = System.String.Intern(reader.Value);
                            break;
                        }
                    default:
                        {
                            if (!(reader.Prefix == @"xmlns")) 
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                }
            }
                SerializerHelper.ExpectAttribute(!_systemNumberSpecified, "systemNumber");
                SerializerHelper.ExpectAttribute(!_segmentNumberSpecified, "segmentNumber");
                SerializerHelper.ExpectAttribute(!_positionNumberSpecified, "positionNumber");
                SerializerHelper.ExpectAttribute(!_passwordSpecified, "password");
                SerializerHelper.ExpectAttribute(!_accessGroupSpecified, "accessGroup");
            // read content
            if (!emptyElement) 
            {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }
                                break;
                            }
                        case XmlNodeType.Comment:
                            {
                                break;
                            }
                        case XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"ConnectRequest", @"x-schema:FDTInterbusPCPCommunicationSchema.xml");
            // write nodeType attributes
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString(@"systemNumber", null, systemNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"segmentNumber", null, segmentNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"positionNumber", null, positionNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"password", null, password.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"accessGroup", null, accessGroup.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.fdt_systemTag != null)
            {
                writer.WriteAttributeString(@"systemTag", @"x-schema:FDTDataTypesSchema.xml", fdt_systemTag);
            }
            writer.WriteEndElement();
        }

    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ConnectResponse : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string fdt_nodeId
        {
            get;
            set;
        }

        public byte systemNumber
        {
            get;
            set;
        }

        public byte segmentNumber
        {
            get;
            set;
        }

        public byte positionNumber
        {
            get;
            set;
        }

        public ushort versionOD
        {
            get;
            set;
        }

        public ushort profile
        {
            get;
            set;
        }

        public byte protection
        {
            get;
            set;
        }

        public Guid communicationReference
        {
            get;
            set;
        }

        public byte[] errorCode
        {
            get;
            set;
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ConnectResponse", @"x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool emptyElement = reader.IsEmptyElement;
            var _systemNumberSpecified = false;
            var _segmentNumberSpecified = false;
            var _positionNumberSpecified = false;
            var _versionODSpecified = false;
            var _profileSpecified = false;
            var _protectionSpecified = false;
            var _communicationReferenceSpecified = false;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case @"xmlns":
                        {
                            break;
                        }
                    case @"fdt:nodeId":
                        {
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        }
                    case @"systemNumber":
                        {
                            this.systemNumber = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _systemNumberSpecified = true;
                            break;
                        }
                    case @"segmentNumber":
                        {
                            this.segmentNumber = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _segmentNumberSpecified = true;
                            break;
                        }
                    case @"positionNumber":
                        {
                            this.positionNumber = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _positionNumberSpecified = true;
                            break;
                        }
                    case @"versionOD":
                        {
                            this.versionOD = ushort.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _versionODSpecified = true;
                            break;
                        }
                    case @"profile":
                        {
                            this.profile = ushort.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _profileSpecified = true;
                            break;
                        }
                    case @"protection":
                        {
                            this.protection = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _protectionSpecified = true;
                            break;
                        }
                    case @"communicationReference":
                        {
                            this.communicationReference = new Guid(System.String.Intern(reader.Value));
                            _communicationReferenceSpecified = true;
                            break;
                        }
                    case @"errorCode":
                        {
                            this.errorCode = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
                            break;
                        }
                    default:
                        {
                            if (!(reader.Prefix == @"xmlns")) 
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                }
            }
                SerializerHelper.ExpectAttribute(!_systemNumberSpecified, "systemNumber");
                SerializerHelper.ExpectAttribute(!_segmentNumberSpecified, "segmentNumber");
                SerializerHelper.ExpectAttribute(!_positionNumberSpecified, "positionNumber");
                SerializerHelper.ExpectAttribute(!_versionODSpecified, "versionOD");
                SerializerHelper.ExpectAttribute(!_profileSpecified, "profile");
                SerializerHelper.ExpectAttribute(!_protectionSpecified, "protection");
                SerializerHelper.ExpectAttribute(!_communicationReferenceSpecified, "communicationReference");
                SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            // read content
            if (!emptyElement) 
            {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }
                                break;
                            }
                        case XmlNodeType.Comment:
                            {
                                break;
                            }
                        case XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"ConnectResponse", @"x-schema:FDTInterbusPCPCommunicationSchema.xml");
            // write nodeType attributes
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString(@"systemNumber", null, systemNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"segmentNumber", null, segmentNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"positionNumber", null, positionNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"versionOD", null, versionOD.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"profile", null, profile.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"protection", null, protection.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"communicationReference", null, communicationReference.ToString());
            writer.WriteAttributeString(@"errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            writer.WriteEndElement();
        }

    }
}
