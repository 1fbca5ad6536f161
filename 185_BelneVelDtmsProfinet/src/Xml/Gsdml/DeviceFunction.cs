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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class DeviceFunction : IDeviceFunction, IXmlReadable
    {
        [System.Xml.Serialization.XmlElementAttribute("Family")]
        public IFamily Family
        {
            get;set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "DeviceFunction", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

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
                                case "Family":
                                    this.Family = new Family();
                                    ((IXmlReadable)this.Family).ReadXml(reader);
                                    break;
                                default:
                                    reader.UnexpectedElement();
                                    break;
                            }

                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            reader.UnexpectedNodeType();
                            break;
                    }
                }

                loopExit: ;
            }
        }
        #endregion
    }
}
