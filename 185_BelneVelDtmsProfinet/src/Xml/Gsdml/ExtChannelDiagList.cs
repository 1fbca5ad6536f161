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
    public class ExtChannelDiagList : IXmlReadable
    {
        [System.Xml.Serialization.XmlElementAttribute("ExtChannelDiagItem")]
        public ExtChannelDiagItem[] ExtChannelDiagItems
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("ProfileExtChannelDiagItem")]
        public ProfileExtChannelDiagItem[] ProfileExtChannelDiagItem
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "ExtChannelDiagList", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            var extChannelDiagItems = new List<ExtChannelDiagItem>();
            var profileExtChannelDiagItems = new List<ProfileExtChannelDiagItem>();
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
                                case "ExtChannelDiagItem":
                                    var extItem = new ExtChannelDiagItem();
                                    extItem.ReadXml(reader);
                                    extChannelDiagItems.Add(extItem);
                                    continue;

                                case "ProfileExtChannelDiagItem":
                                    var profileItem = new ProfileExtChannelDiagItem();
                                    profileItem.ReadXml(reader);
                                    profileExtChannelDiagItems.Add(profileItem);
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

            ExtChannelDiagItems = extChannelDiagItems.ToArray();
            ProfileExtChannelDiagItem = profileExtChannelDiagItems.ToArray();
        }
        #endregion
    }
}
