/*
 * Reads one safety parameter element and keeps its attributes as raw text and flags. Each subclass
 * passes its own element name to the constructor. ReadXml then matches that element in the GSDML
 * device profile namespace, copies known attributes into the properties and consumes the content
 * up to the end tag. No attribute is required here, so unset strings stay null and unset flags
 * stay false.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using System;
    using BelneVel.Dtms.Common;
    using System.Xml;

    public abstract class FEnumValue: IXmlReadable
    {
        /// <summary>
        /// The element name that ReadXml matches, set once by the constructor; for example FSil
        /// sets "F_SIL".
        /// </summary>
        private string ElementName
        {
            get;
            set;
        }
        /// <summary>
        /// Rejects a null or empty name, so ReadXml always has a name to match.
        /// </summary>
        protected FEnumValue(string elmentName)
        {
            if (string.IsNullOrEmpty(elmentName))
            {
                throw new ArgumentNullException("elmentName");
            }

            ElementName = elmentName;
        }

        /// <summary>
        /// Stored as the attribute text as written; it is not parsed or checked against
        /// AllowedValues here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DefaultValue
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedValues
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

        /// <summary>
        /// Changeable alone reads false both when the attribute is absent and when it is written
        /// false; this flag is true only when the attribute was read.
        /// </summary>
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
            // Captured before the attribute walk, because once the reader sits on an attribute,
            // IsEmptyElement no longer describes the element.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (reader.Name)
                {
                    // A default namespace declaration is skipped here; prefixed ones such as
                    // xmlns:x fail every case and pass the prefix check below.
                    case "xmlns":
                        continue;
                    case "DefaultValue":
                        this.DefaultValue = string.Intern(reader.ReadContentAsString());
                        continue;
                    case "AllowedValues":
                        this.AllowedValues = string.Intern(reader.ReadContentAsString());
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

            if (!isEmptyElement)
            {
                // The first Read leaves the attributes and enters the content. The loop stops at
                // this element's end tag, skips comments and whitespace, and passes child elements
                // and other nodes to the Unexpected helpers.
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
