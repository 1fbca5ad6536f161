/*
 * Maps the CoE element to a set of optional flags, an EDS file name, a module OD number and a list
 * of InitCmd children. ReadXml clears the presence state, fills it from the attributes, and then
 * collects InitCmd children into a list that becomes the InitCommands array. WriteXml writes the
 * flagged attributes, then EdsFile, then the child commands, so all attributes go out before any
 * element content, as an XmlWriter requires. A boolean value is stored only together with a true
 * ...Specified partner.
 */
using BelneVel.Dtms.Common;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class CanOpen : IXmlReadable
    {
        #region Public Properties

        public bool DS402Channels { get; set; }

        public bool DS402ChannelsSpecified { get; set; }

        public bool PdoAssign { get; set; }

        public bool PdoAssignSpecified { get; set; }

        public bool SdoInfo { get; set; }

        public bool SdoInfoSpecified { get; set; }

        public bool CompleteAccess { get; set; }

        public bool CompleteAccessSpecified { get; set; }

        public bool PdoUpload { get; set; }

        public bool PdoUploadSpecified { get; set; }

        public CanOpenInitCommand[] InitCommands { get; set; }

        public bool PdoConfig { get; set; }

        public bool PdoConfigSpecified { get; set; }

        public bool DiagHistory { get; set; }

        public bool DiagHistorySpecified { get; set; }

        public string EdsFile { get; set; }

        public ushort ModuleOD { get; set; }

        public bool ModuleODSpecified { get; set; }

        public bool SegmentedSdo { get; set; }

        public bool SegmentedSdoSpecified { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This must be read before MoveToAttribute, because IsEmptyElement is false while the
            // reader is on an attribute.
            bool isEmpty = reader.IsEmptyElement;

            // These presence markers are cleared before parsing, so an instance that is read again
            // does not keep a flag from earlier input. Each marker becomes true only if its
            // attribute appears in this element.
            DiagHistorySpecified = false;
            DS402ChannelsSpecified = false;
            EdsFile = null;
            PdoAssignSpecified = false;
            PdoConfigSpecified = false;
            PdoUploadSpecified = false;
            SdoInfoSpecified = false;
            ModuleODSpecified = false;
            SegmentedSdoSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "DS402Channels":
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", with
                        // surrounding whitespace trimmed. Any other text throws a FormatException.
                        DS402Channels = XmlConvert.ToBoolean(reader.Value);
                        DS402ChannelsSpecified = true;
                        break;
                    case "PdoAssign":
                        PdoAssign = XmlConvert.ToBoolean(reader.Value);
                        PdoAssignSpecified = true;
                        break;
                    case "SdoInfo":
                        SdoInfo = XmlConvert.ToBoolean(reader.Value);
                        SdoInfoSpecified = true;
                        break;
                    case "CompleteAccess":
                        CompleteAccess = XmlConvert.ToBoolean(reader.Value);
                        CompleteAccessSpecified = true;
                        break;
                    case "PdoUpload":
                        PdoUpload = XmlConvert.ToBoolean(reader.Value);
                        PdoUploadSpecified = true;
                        break;
                    case "PdoConfig":
                        PdoConfig = XmlConvert.ToBoolean(reader.Value);
                        PdoConfigSpecified = true;
                        break;
                    case "DiagHistory":
                        DiagHistory = XmlConvert.ToBoolean(reader.Value);
                        DiagHistorySpecified = true;
                        break;
                    // EdsFile has no Specified partner. Its absence is carried by the null set
                    // before the loop.
                    case "EdsFile":
                        EdsFile = reader.Value;
                        break;
                    case "ModuleOD":
                        // ModuleOD and SegmentedSdo go through SerializerHelper rather than
                        // XmlConvert, unlike the other attributes.
                        ModuleOD = SerializerHelper.ReadContentAsUShort(reader);
                        ModuleODSpecified = true;
                        break;
                    case "SegmentedSdo":
                        SegmentedSdo = SerializerHelper.ReadContentAsBool(reader);
                        SegmentedSdoSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            // A self-closing <CoE/> leaves InitCommands null, while <CoE></CoE> ends with a
            // zero-length array. The two cases differ only here.
            InitCommands = null;

            if (!isEmpty)
            {
                // Commands are collected in document order and turned into an array once the end
                // tag is reached.
                List<CanOpenInitCommand> list_InitCommands = new List<CanOpenInitCommand>();

                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            if (reader.LocalName == "InitCmd")
                            {
                                // Each InitCmd child goes to ReadNewEx together with the list
                                // being filled. Any other child element goes to UnexpectedElement.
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

            // The reader stops on this element's own end tag, provided each child handler has
            // already consumed its child's end tag.
            exitWhileLoop: ;

                InitCommands = list_InitCommands.ToArray();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Attributes are written in a fixed order, whatever order they had when read.
            // Attribute order carries no meaning in XML.
            writer.WriteStartElement("CoE");

            if (DS402ChannelsSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "DS402Channels", DS402Channels);
            }

            if (PdoAssignSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "PdoAssign", PdoAssign);
            }

            if (SdoInfoSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "SdoInfo", SdoInfo);
            }

            if (CompleteAccessSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "CompleteAccess", CompleteAccess);
            }

            if (PdoUploadSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "PdoUpload", PdoUpload);
            }

            if (PdoConfigSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "PdoConfig", PdoConfig);
            }

            if (DiagHistorySpecified)
            {
                SerializerHelper.WriteAttribute(writer, "DiagHistory", DiagHistory);
            }

            // EdsFile is handed over without a presence check, because null already stands for a
            // missing attribute.
            SerializerHelper.WriteAttribute(writer, "EdsFile", EdsFile);

            if (SegmentedSdoSpecified)
            {
                // Written the same way as the other boolean attributes.
                SerializerHelper.WriteAttribute(writer, "SegmentedSdo", SegmentedSdo);
            }

            if (ModuleODSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "ModuleOD", ModuleOD);
            }

            // The command list comes after every attribute call, since an XmlWriter rejects
            // attributes once element content has begun.
            SerializerHelper.WriteArray(writer, InitCommands);

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
