/*
 * Reads one numeric safety parameter element into typed values of T. Each subclass fixes both the
 * element name and T; for example FIParCrc uses "F_iPar_CRC" and uint. ReadXml matches the element
 * in the GSDML device profile namespace and converts DefaultValue to T. It passes AllowedValues to
 * Range<T>.ParseList and records the boolean attributes with Specified flags. Unlike FEnumValue, a
 * missing DefaultValue attribute is reported as required through ExpectIf.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using System;
    using System.Xml;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

    /// <summary>
    /// T must implement IConvertible so that Convert.ChangeType can build it from the attribute
    /// text.
    /// </summary>
    public abstract class FNumberValue<T> : IXmlReadable where T : IConvertible, IComparable<T>
    {
        private string ElementName
        {
            get;
            set;
        }
        /// <summary>
        /// Rejects a null or empty name, so ReadXml always has an element name to match.
        /// </summary>
        protected FNumberValue(string elementName)
        {
            if (string.IsNullOrEmpty(elementName))
            {
                throw new ArgumentNullException("elementName");
            }

            ElementName = elementName;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public T DefaultValue
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultValueSpecified
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Range<T> AllowedValues
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Changeable
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChangeableSpecified
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Visible
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VisibleSpecified
        {
            get;
            set;
        }

        #region Implementation of IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, ElementName, "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Captured before the attribute walk; on an attribute node, IsEmptyElement no longer
            // reflects the element.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "DefaultValue":
                        // Convert.ChangeType parses with the current culture and throws
                        // FormatException or OverflowException on bad text. For T uint,
                        // "4294967295" converts, but "4294967296" overflows.
                        this.DefaultValue = (T)Convert.ChangeType(string.Intern(reader.ReadContentAsString()), typeof(T));
                        this.DefaultValueSpecified = true;
                        continue;
                    case "AllowedValues":
                        // The whole attribute text goes to Range<T>.ParseList, which decides the
                        // accepted list format.
                        this.AllowedValues = Range<T>.ParseList(string.Intern(reader.ReadContentAsString()));
                        continue;
                    case "Changeable":
                        this.Changeable = reader.ReadContentAsBoolean();
                        this.ChangeableSpecified = true;
                        continue;
                    case "Visible":
                        this.Visible = reader.ReadContentAsBoolean();
                        this.VisibleSpecified = true;
                        continue;
                }

                if (reader.Prefix != "xmlns")
                {
                    reader.UnexpectedAttribute();
                }
            }

            // Checked only after every attribute has been walked, because DefaultValue may come in
            // any position; the flag is the only record that it was present.
            reader.ExpectIf(!this.DefaultValueSpecified, XmlNodeType.Attribute, "DefaultValue");
            if (!isEmptyElement)
            {
                // Consumes the content up to this element's end tag. Comments and whitespace are
                // skipped, and any child element or other node goes to the Unexpected helpers.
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
