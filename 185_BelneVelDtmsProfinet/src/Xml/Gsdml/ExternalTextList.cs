namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using System.Collections.Generic;
    using System.Xml;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class ExternalTextList : IExternalTextList, IXmlReadable
    {
        [System.Xml.Serialization.XmlElementAttribute("PrimaryLanguage")]
        public IPrimaryLanguage PrimaryLanguage
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("Language")]
        public ILanguage[] Languages
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable
        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "ExternalTextList", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            var languages = new List<Language>();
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
                                case "PrimaryLanguage":
                                    this.PrimaryLanguage = new PrimaryLanguage(); 
                                    ((IXmlReadable)this.PrimaryLanguage).ReadXml(reader);
                                    continue;

                                case "Language":
                                    var language = new Language();
                                    language.ReadXml(reader);
                                    languages.Add(language);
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

            Languages = languages.ToArray();
        }
        #endregion
    }
}
