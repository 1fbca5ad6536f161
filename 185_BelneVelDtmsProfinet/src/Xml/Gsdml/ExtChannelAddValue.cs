namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using System.Collections.Generic;
    using System.Xml;
    using BelneVel.Dtms.Common;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class ExtChannelAddValue : IXmlReadable
    {
        [System.Xml.Serialization.XmlElementAttribute("DataItem")]
        public ExtChannelDiagItemDataItem[] DataItems
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "ExtChannelAddValue", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            var dataItems = new List<ExtChannelDiagItemDataItem>();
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
                                case "DataItem":

                                    ExtChannelDiagItemDataItem item = new ExtChannelDiagItemDataItem();
                                    item.ReadXml(reader);

                                    if (!item.DataType.IsSupportedProfinetDataType())
                                    {
                                        continue;
                                    }

                                    dataItems.Add(item);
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

            DataItems = dataItems.ToArray();
        }
        #endregion
    }
}
