/*
 * Reads one SoE InitCmd element: an optional Chn attribute, any number of Transition children, and
 * optional IDN, Data and Comment children. Attributes are read first. Child elements are then
 * dispatched by local name until this element's end tag, and the collected transitions are stored
 * as an array at the end. Child elements may appear in any order, and a repeated IDN, Data or
 * Comment keeps its last value.
 */
using BelneVel.Dtms.Common;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Initialization command for SERCOS over EtherCAT communication.
    /// </summary>
    internal partial class SoeInitCommand : IXmlReadable
    {
        #region Public Properties

        /// <summary>
        /// Number of the 'Virtual Drive'.
        /// </summary>
        public int Chn { get; set; }

        public bool ChnSpecified { get; set; }

        public Transition[] Transition { get; set; }

        public int IDN { get; set; }

        public byte[] Data { get; set; }

        public string Comment { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This is read before MoveToAttribute, because IsEmptyElement is false once the reader
            // is on an attribute.
            bool isEmpty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "Chn":
                        // ReadContentAsInt parses the attribute value as an XML int. Non-numeric
                        // text throws.
                        Chn = reader.ReadContentAsInt();
                        ChnSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // Data and Comment stay null when their elements are absent, so null marks "not given"
            // for both.
            Data = null;
            Comment = null;
            // The list is created before the empty check, so Transition always ends up as an
            // array. <InitCmd/> gives a zero-length one.
            List<Transition> list_Transition = new List<Transition>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Transition":
                                    // Each Transition element adds one entry, kept in document
                                    // order.
                                    list_Transition.Add(EnumHelper.ParseTransition(reader.ReadString()));
                                    break;
                                case "IDN":
                                    // ReadString leaves the reader on the end tag, so the next
                                    // Read in the loop starts on the following sibling.
                                    IDN = XmlConvert.ToInt32(reader.ReadString());
                                    break;
                                case "Data":
                                    // The element text is passed to ParseHexBinary, and the
                                    // resulting bytes replace any earlier Data.
                                    Data = SerializerHelper.ParseHexBinary(reader.ReadString());
                                    break;
                                case "Comment":
                                    Comment = reader.ReadString();
                                    break;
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

            exitWhileLoop: ;
            }

            // The array is built even when no Transition was found, so readers of Transition never
            // see null after ReadXml.
            Transition = list_Transition.ToArray();
        }

        #endregion Read & Write
    }
}
