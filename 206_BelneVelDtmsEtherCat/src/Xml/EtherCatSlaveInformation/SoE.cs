/*
 * Reads the SoE element into two optional attributes and a list of InitCmd children. Attributes
 * are read first, each value paired with a ...Specified marker. Child InitCmd elements are then
 * passed to SerializerHelper.ReadNewEx with a list that becomes InitCommands when the end tag is
 * reached. Any other child element or node type is handed to SerializerHelper.
 */
using BelneVel.Dtms.Common;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class SoE : IXmlReadable
    {
        #region Public Properties

        public bool DriveFollowsBit3Support { get; set; }

        public bool DriveFollowsBit3SupportSpecified { get; set; }

        public int ChannelCount { get; set; }

        public bool ChannelCountSpecified { get; set; }

        public SoeInitCommand[] InitCommands { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This is taken before MoveToAttribute, because an attribute node never reports itself
            // as empty.
            bool isEmpty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "DriveFollowsBit3Support":
                        DriveFollowsBit3Support = XmlConvert.ToBoolean(reader.Value);
                        DriveFollowsBit3SupportSpecified = true;
                        break;
                    case "ChannelCount":
                        // ReadContentAsInt parses the attribute value as an XML int. Text that is
                        // not an integer, or is out of range, throws.
                        ChannelCount = reader.ReadContentAsInt();
                        ChannelCountSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            // <SoE/> leaves InitCommands null, while <SoE></SoE> gives a zero-length array.
            InitCommands = null;

            if (!isEmpty)
            {
                // Commands are kept in document order. For three InitCmd children, InitCommands[0]
                // is the first one in the file.
                List<SoeInitCommand> list_InitCommands = new List<SoeInitCommand>();
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            // goto leaves the loop from inside the switch, which break would not
                            // do.
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            if (reader.LocalName == "InitCmd")
                            {
                                SerializerHelper.ReadNewEx(list_InitCommands, reader);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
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

                InitCommands = list_InitCommands.ToArray();
            }
        }

        #endregion Read & Write
    }
}
