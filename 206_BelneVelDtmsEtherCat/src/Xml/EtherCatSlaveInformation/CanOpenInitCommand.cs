/*
 * Reads and writes one CoE InitCmd element: optional Fixed and CompleteAccess attributes, one or
 * more Transition children, a required Index and SubIndex, and optional Data and Comment. ReadXml
 * resets its presence state, reads the attributes, collects the child elements in any order, and
 * then checks that the required ones appeared. WriteXml emits them in the fixed order Transition,
 * Index, SubIndex, Data, Comment. It relies on Transition being non-null, which ReadXml
 * guarantees.
 */
using BelneVel.Dtms.Common;
using System;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class CanOpenInitCommand : IXmlReadable, IXmlWritable
    {
        #region Public Properties

        public bool Fixed { get; set; }

        public bool FixedSpecified { get; set; }

        public bool CompleteAccess { get; set; }

        public bool CompleteAccessSpecified { get; set; }

        public Transition[] Transition { get; set; }

        public ushort Index { get; set; }

        public byte SubIndex { get; set; }

        public byte[] Data { get; set; }

        public string Comment { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This is captured before the attribute loop because IsEmptyElement is false while the
            // reader is on an attribute. For <InitCmd/> the required-element checks below then
            // fire for Index, SubIndex and Transition.
            bool isEmpty = reader.IsEmptyElement;

            FixedSpecified = false;
            CompleteAccessSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "Fixed":
                        Fixed = XmlConvert.ToBoolean(reader.Value);
                        FixedSpecified = true;
                        break;
                    case "CompleteAccess":
                        CompleteAccess = XmlConvert.ToBoolean(reader.Value);
                        CompleteAccessSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // Index and SubIndex are value types with no null state, so these locals record
            // whether the elements were seen.
            bool hasIndex = false;
            bool hasSubIndex = false;
            Data = null;
            Comment = null;
            // The list is created before the empty check, so Transition is set to an array even
            // when there is no content.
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
                                    // Transition may repeat. Each occurrence is appended, so
                                    // <Transition>PS</Transition><Transition>SO</Transition> gives
                                    // a two-item array in that order.
                                    list_Transition.Add(EnumHelper.ParseTransition(reader.ReadString()));
                                    break;
                                case "Index":
                                    // Index and SubIndex are parsed by EtherCatSerializerHelper,
                                    // while Data goes to ParseHexBinary on the element's text.
                                    Index = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                    hasIndex = true;
                                    break;
                                case "SubIndex":
                                    SubIndex = EtherCatSerializerHelper.ReadElementContentAsEtherCatByte(reader);
                                    hasSubIndex = true;
                                    break;
                                case "Data":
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
            // These checks run after the loop, so the required children may appear in any order
            // within the element.
            if (!hasIndex)
            {
                SerializerHelper.ExpectElement("Index");
            }
            if (!hasSubIndex)
            {
                SerializerHelper.ExpectElement("SubIndex");
            }
            // At least one Transition is required. Zero matches hands "Transition" to
            // ExpectElement.
            if (list_Transition.Count == 0)
            {
                SerializerHelper.ExpectElement("Transition");
            }
            Transition = list_Transition.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("InitCmd");

            if (FixedSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Fixed", Fixed);
            }

            if (CompleteAccessSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "CompleteAccess", CompleteAccess);
            }
            
            // Each transition is written as its own element, which mirrors the repeated elements
            // accepted by ReadXml.
            for (int i = 0; i < Transition.Length; i++)
            {
                SerializerHelper.WriteElement(writer, "Transition", EnumHelper.ToXmlString(Transition[i]));
            }
            // Index and SubIndex are always written, because they have no Specified partner.
            SerializerHelper.WriteElement(writer, "Index", Index);
            SerializerHelper.WriteElement(writer, "SubIndex", SubIndex);
            SerializerHelper.WriteElementBinHex(writer, "Data", Data);
            SerializerHelper.WriteElement(writer, "Comment", Comment);

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
