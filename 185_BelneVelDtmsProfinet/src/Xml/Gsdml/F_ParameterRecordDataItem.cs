/*
 * Reads one F_ParameterRecordDataItem element of a GSDML device profile from an XmlReader into
 * this object: first its attributes, then its child elements. Numeric and boolean attributes also
 * set a matching Specified flag, so a zero or false value can be told apart from a missing
 * attribute. Each known child element goes to a new object of the matching type, which reads that
 * element itself. After each phase the code passes the name of any required attribute or child
 * that was not seen to SerializerHelper.ExpectIf.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    [PublicAPI]
    public class F_ParameterRecordDataItem : IXmlReadable
    {
        /// <summary>
        /// Set only by ReadXml. Read it together with ChangeableWithBumpSpecified, because false is
        /// also the value when the attribute is absent.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_32)]
        public bool ChangeableWithBump { get; private set; }

        [PublicAPI]
        public bool ChangeableWithBumpSpecified { get; private set; }

        public FBlockId FBlockId { get; set; }

        public FCheckIPar FCheckIPar { get; set; }

        public FCrcLength FCrcLength { get; set; }

        public FDestAdd FDestAdd { get; set; }

        public FIParCrc FIParCrc { get; set; }

        /// <summary>
        /// Meaningful only when FParamDescCrcSpecified is true, since 0 is also the value left when
        /// the attribute was not read.
        /// </summary>
        public ushort FParamDescCrc { get; set; }

        public bool FParamDescCrcSpecified { get; set; }

        public FParCrc FParCrc { get; set; }

        public FParVersion FParVersion { get; set; }

        public FSil FSil { get; set; }

        public FSourceAdd FSourceAdd { get; set; }

        /// <summary>
        /// Holds the interned attribute text, so equal values share one string instance. It stays
        /// null when the attribute is absent.
        /// </summary>
        public string FSupportedParameters { get; set; }

        public FWatchDogTime FWatchDogTime { get; set; }

        public ushort Index { get; set; }

        public bool IndexSpecified { get; set; }

        public ushort TransferSequence { get; set; }

        public bool TransferSequenceSpecified { get; set; }

        /// <summary>
        /// Fills the properties from the element at the reader. A property whose attribute or child
        /// is absent keeps its previous value, so one instance should read a single element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "F_ParameterRecordDataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                        var isEmpty = reader.IsEmptyElement; // cache now because .MoveToAttribute will change it
            // Walks the attributes from the last index to the first. The order does not matter,
            // because each case sets only its own property.
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "F_ParamDescCRC":
                        FParamDescCrc = SerializerHelper.ReadContentAsUShort(reader);
                        FParamDescCrcSpecified = true;
                        break;
                    case "F_SupportedParameters":
                        FSupportedParameters = string.Intern(reader.ReadContentAsString());
                        break;
                    case "Index":
                        Index = SerializerHelper.ReadContentAsUShort(reader);
                        IndexSpecified = true;
                        break;
                    case "TransferSequence":
                        TransferSequence = SerializerHelper.ReadContentAsUShort(reader);
                        TransferSequenceSpecified = true;
                        break;
                    case "ChangeableWithBump":
                        ChangeableWithBump = reader.ReadContentAsBoolean();
                        ChangeableWithBumpSpecified = true;
                        break;
                    // Namespace declarations with an xmlns prefix are let through, like the plain
                    // xmlns case. Any other unknown attribute goes to UnexpectedAttribute.
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // F_ParamDescCRC and Index are required. TransferSequence, F_SupportedParameters and
            // ChangeableWithBump may be missing.
            SerializerHelper.ExpectIf(reader, !FParamDescCrcSpecified, XmlNodeType.Attribute, "F_ParamDescCrc", null);
            SerializerHelper.ExpectIf(reader, !IndexSpecified, XmlNodeType.Attribute, "Index", null);

            if (!isEmpty)
            {
                // Reads the children until this element's end tag. Each child's ReadXml moves the
                // reader within its own element, and the next Read continues from where that
                // reader stopped.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Children are matched by local name only, so any prefix they carry
                            // does not affect the dispatch.
                            switch (reader.LocalName)
                            {
                                case "F_Check_iPar":
                                    FCheckIPar = new FCheckIPar();
                                    FCheckIPar.ReadXml(reader);
                                    break;
                                case "F_SIL":
                                    FSil = new FSil();
                                    FSil.ReadXml(reader);
                                    break;
                                case "F_CRC_Length":
                                    FCrcLength = new FCrcLength();
                                    FCrcLength.ReadXml(reader);
                                    break;
                                case "F_Block_ID":
                                    FBlockId = new FBlockId();
                                    FBlockId.ReadXml(reader);
                                    break;
                                case "F_Par_Version":
                                    FParVersion = new FParVersion();
                                    FParVersion.ReadXml(reader);
                                    break;
                                case "F_Source_Add":
                                    FSourceAdd = new FSourceAdd();
                                    FSourceAdd.ReadXml(reader);
                                    break;
                                case "F_Dest_Add":
                                    FDestAdd = new FDestAdd();
                                    FDestAdd.ReadXml(reader);
                                    break;
                                case "F_WD_Time":
                                    FWatchDogTime = new FWatchDogTime();
                                    FWatchDogTime.ReadXml(reader);
                                    break;
                                case "F_Par_CRC":
                                    FParCrc = new FParCrc();
                                    FParCrc.ReadXml(reader);
                                    break;
                                case "F_iPar_CRC":
                                    FIParCrc = new FIParCrc();
                                    FIParCrc.ReadXml(reader);
                                    break;
                                // Unknown child names go to UnexpectedElement.
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }

                            break;
                        // Whitespace and comments between children are ignored. Text and all other
                        // node kinds go to UnexpectedNodeType.
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            // These seven children are required, while F_Check_iPar, F_Par_Version and F_iPar_CRC
            // are optional. For an empty element every one of these checks sees null.
            SerializerHelper.ExpectIf(reader, FSil == null, XmlNodeType.Element, "F_Sil", null);
            SerializerHelper.ExpectIf(reader, FCrcLength == null, XmlNodeType.Element, "F_CRC_Length", null);
            SerializerHelper.ExpectIf(reader, FBlockId == null, XmlNodeType.Element, "F_Block_ID", null);
            SerializerHelper.ExpectIf(reader, FSourceAdd == null, XmlNodeType.Element, "F_Source_Add", null);
            SerializerHelper.ExpectIf(reader, FDestAdd == null, XmlNodeType.Element, "F_Dest_Add", null);
            SerializerHelper.ExpectIf(reader, FWatchDogTime == null, XmlNodeType.Element, "F_WD_Time", null);
            SerializerHelper.ExpectIf(reader, FParCrc == null, XmlNodeType.Element, "F_Par_CRC", null);
        }
    }
}
