/*
 * Three hand-written XML readers fill plain settings objects from the attributes of INTERBUS,
 * SLAVE and TASK elements. Each ReadXml checks that the reader is on the expected element and
 * walks its attributes from last to first. It converts each known attribute into a property and
 * raises the matching Specified flag, then scans child nodes up to the closing tag. Namespace
 * declarations, comments and whitespace are skipped, and anything else is passed to a
 * SerializerHelper report method. The caller must position the reader on the start tag.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.Interbus.Configuration
{
    // These classes implement ReadXml manually.
    // This file contains the classes that have the same clutter everywhere.

    internal class Interbus : IXmlReadable
    {
        /// <summary>
        /// Holds 0 when the BOARDNUMBER attribute is absent, so callers must check
        /// BordnumberSpecified to tell "absent" from "0".
        /// </summary>
        public int Bordnumber { get; set; }

        public bool BordnumberSpecified { get; set; }

        #region IXmlReadable Members

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "INTERBUS");
            // Captured before any MoveToAttribute call, because once the reader sits on an
            // attribute, IsEmptyElement reports false for that attribute rather than for the
            // element.
            bool isEmptyElement = reader.IsEmptyElement;
            
            // Read Attributes
            for (int i = (reader.AttributeCount - 1); i >= 0; i--)
            {
                // Positions the reader on this attribute so that the ReadContentAs* calls below
                // read its value.
                reader.MoveToAttribute(i);
                
                switch (reader.Name)
                {
                    // The default namespace declaration is skipped rather than reported as
                    // unexpected.
                    case "xmlns":
                        break;
    
                    case "BOARDNUMBER":
                        // BOARDNUMBER="3" gives Bordnumber 3 and sets the flag; a value that isn't
                        // an integer makes ReadContentAsInt throw before the flag is set.
                        this.Bordnumber = reader.ReadContentAsInt();
                        this.BordnumberSpecified = true;
                        break;
                    
                    default:
                        // Prefixed namespace declarations such as xmlns:x have the prefix "xmlns"
                        // and are skipped here; every other unknown attribute is reported.
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            // Read Child Nodes & Elements
            if (!isEmptyElement)
            {
                // The first Read moves from the last attribute to the element's first child node.
                // The loop returns on the element's end tag, leaving the reader there, and simply
                // stops if the input ends first.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            return;
                        
                        case XmlNodeType.Element:
                            // No child element names are recognised, so every child element is
                            // reported as unexpected.
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        
                        // Comments and insignificant whitespace between tags are ignored; text or
                        // any other node type falls through to the default case and is reported.
                        case XmlNodeType.Comment:
                            break;
                        
                        case XmlNodeType.Whitespace:
                            break;
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        #endregion
    }
    internal class Slave : IXmlReadable
    {
        public bool ContinueByErr { get; set; }

        public bool ContinueByErrSpecified { get; set; }

        public int SlaveCr { get; set; }

        public bool SlaveCrSpecified { get; set; }

        public bool SwapSlaveBytes { get; set; }

        public bool SwapSlaveBytesSpecified { get; set; }

        /// <summary>
        /// Has no Specified flag: it stays null when the SLAVE_ID attribute is absent.
        /// </summary>
        public string SlaveId { get; set; }

        public bool SlaveUsed { get; set; }

        public bool SlaveUsedSpecified { get; set; }

        public int Master2SlaveOkBit { get; set; }

        public bool Master2SlaveOkBitSpecified { get; set; }

        #region IXmlReadable Members

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SLAVE");
            bool isEmptyElement = reader.IsEmptyElement;
            
            // Read Attributes
            for (int i = (reader.AttributeCount - 1); i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
    
                    case "CONTINUE_BY_ERR":
                        // ReadContentAsBoolean accepts the XML Schema forms "true", "false", "1"
                        // and "0"; any other text throws.
                        this.ContinueByErr = reader.ReadContentAsBoolean();
                        this.ContinueByErrSpecified = true;
                        break;

                    case "SLAVE_CR":
                        this.SlaveCr = reader.ReadContentAsInt();
                        this.SlaveCrSpecified = true;
                        break;
                       
                    case "SWAP_SLAVE_BYTES":
                        this.SwapSlaveBytes = reader.ReadContentAsBoolean();
                        this.SwapSlaveBytesSpecified = true;
                        break;
                        
                    case "SLAVE_ID":
                        // Stored as raw text with no parsing, so any value, including an empty
                        // one, is accepted.
                        this.SlaveId = reader.ReadContentAsString();
                        break;

                    case "SLAVE_USED":
                        this.SlaveUsed = reader.ReadContentAsBoolean();
                        this.SlaveUsedSpecified = true;
                        break;

                    case "MASTER2SLAVE_OK_BIT":
                        // An absent MASTER2SLAVE_OK_BIT leaves 0 with the flag false, which is how
                        // it differs from an explicit "0".
                        this.Master2SlaveOkBit = reader.ReadContentAsInt();
                        this.Master2SlaveOkBitSpecified = true;
                        break;
                    
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            // Read Child Nodes & Elements
            if (!isEmptyElement)
            {
                // Same child scan as in Interbus: the reader is left on the SLAVE end tag on
                // return.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            return;
                        
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        
                        case XmlNodeType.Comment:
                            break;
                        
                        case XmlNodeType.Whitespace:
                            break;
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        #endregion
    }
    internal class Task : IXmlReadable
    {
        /// <summary>
        /// Holds 0 unless AutorestartSpecified is true, which is set only when AUTORESTART parses
        /// as an integer.
        /// </summary>
        public int Autorestart { get; set; }

        public bool AutorestartSpecified { get; set; }

        #region IXmlReadable Members

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TASK");
            bool isEmptyElement = reader.IsEmptyElement;
            
            // Read Attributes
            for (int i = (reader.AttributeCount - 1); i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
    
                    // This is the only attribute the TASK element accepts besides namespace
                    // declarations.
                    case "AUTORESTART":
                        this.Autorestart = reader.ReadContentAsInt();
                        this.AutorestartSpecified = true;
                        break;

                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            // Read Child Nodes & Elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            return;
                        
                        case XmlNodeType.Element:
                            // TASK accepts no child elements, so any nested element is reported.
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        
                        case XmlNodeType.Comment:
                            break;
                        
                        case XmlNodeType.Whitespace:
                            break;
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
