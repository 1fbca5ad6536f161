namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using BelneVel.Dtms.Common;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class ExtChannelDiagItem : IXmlReadable
    {
        [System.Xml.Serialization.XmlElementAttribute("Name")]
        public Name Name
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("Help")]
        public Help Help
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("ExtChannelAddValue")]
        public ExtChannelAddValue ExtChannelAddValue
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ErrorType
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ErrorTypeSpecified
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaintenanceAlarmState
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "ExtChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "ErrorType":
                        this.ErrorType = reader.ReadContentAsUShort();
                        this.ErrorTypeSpecified = true;
                        continue;
                    case "MaintenanceAlarmState":
                        this.MaintenanceAlarmState = string.Intern(reader.ReadContentAsString());
                        continue;
                }

                if (reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            reader.ExpectIf(!this.ErrorTypeSpecified, XmlNodeType.Attribute, "ErrorType");

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto loopExit;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Name":
                                    this.Name = new Name();
                                    ((IXmlReadable)this.Name).ReadXml(reader);
                                    continue;

                                case "Help":
                                    this.Help = new Help();
                                    ((IXmlReadable)this.Help).ReadXml(reader);
                                    continue;

                                case "ExtChannelAddValue":
                                    this.ExtChannelAddValue = new ExtChannelAddValue();
                                    ((IXmlReadable)this.ExtChannelAddValue).ReadXml(reader);
                                    continue;
                                default:
                                    reader.UnexpectedElement();
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            reader.UnexpectedNodeType();
                            continue;
                    }
                }

                loopExit: ;
                reader.ExpectIf(this.Name == null, XmlNodeType.Element, "Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            }
        }
        #endregion
    }
}
