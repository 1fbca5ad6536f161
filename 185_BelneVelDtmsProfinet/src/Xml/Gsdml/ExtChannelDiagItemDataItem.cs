namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
    using System.Xml;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class ExtChannelDiagItemDataItem : IXmlReadable
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort Id
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProfinetDataType DataType
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataTypeSpecified
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort Length
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LengthSpecified
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "DataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "Id":
                        this.Id = reader.ReadContentAsUShort();
                        this.IdSpecified = true;
                        continue;
                    case "DataType":
                        this.DataType =
                            string.Intern(reader.ReadContentAsString()).ParseEnum(ProfinetDataType.Unknown);
                        this.DataTypeSpecified = true;
                        continue;
                    case "Length":
                        this.Length = reader.ReadContentAsUShort();
                        this.LengthSpecified = true;
                        continue;
                }

                if (reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            reader.ExpectIf(!this.IdSpecified, XmlNodeType.Attribute, "Id");
            reader.ExpectIf(!this.DataTypeSpecified, XmlNodeType.Attribute, "DataType");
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
