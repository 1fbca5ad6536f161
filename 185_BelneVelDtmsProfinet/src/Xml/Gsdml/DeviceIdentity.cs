namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class DeviceIdentity : IXmlReadable, IDeviceIdentity
    {
        [System.Xml.Serialization.XmlElementAttribute("InfoText", typeof(InfoText))]
        public ITextReference InfoText
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("VendorName", typeof(VendorName))]
        public IStringValue VendorName
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort VendorId
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VendorIdSpecified
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort DeviceId
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeviceIdSpecified
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "DeviceIdentity", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "VendorID":
                        this.VendorId = string.Intern(reader.ReadContentAsString()).UshortFromHex();
                        this.VendorIdSpecified = true;
                        continue;
                    case "DeviceID":
                        this.DeviceId = string.Intern(reader.ReadContentAsString()).UshortFromHex();
                        this.DeviceIdSpecified = true;
                        continue;
                }

                if (reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            reader.ExpectIf(!this.VendorIdSpecified, XmlNodeType.Attribute, "VendorID");
            reader.ExpectIf(!this.DeviceIdSpecified, XmlNodeType.Attribute, "DeviceID");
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
                                case "InfoText":
                                    this.InfoText = new InfoText();
                                    ((IXmlReadable)this.InfoText).ReadXml(reader);
                                    continue;
                                case "VendorName":
                                    this.VendorName = new VendorName();
                                    ((IXmlReadable)this.VendorName).ReadXml(reader);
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
            }
        }
        #endregion
    }
}
