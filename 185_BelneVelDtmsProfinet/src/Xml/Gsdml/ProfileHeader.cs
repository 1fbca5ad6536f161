/*
 * Reads a GSDML ProfileHeader element. It has six required children: five text elements and one
 * ISO15745Reference element, which is read by its own ReadXml. ProfileClassID text is mapped to
 * the ProfileClassId enum with Unknown as the fallback, and ProfileClassIdSpecified records that
 * the element was seen. All required fields are cleared before reading. After the loop, each
 * missing child is passed to ExpectIf, whether or not the header element was empty.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ProfileHeader : IXmlReadable, IProfileHeader
    {
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileHeader", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                if (reader.Name == "xmlns") continue;
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            // Clearing first means a reused instance cannot pass the checks below with values left
            // over from an earlier read.
            this.ProfileIdentification = null;
            this.ProfileRevision = null;
            this.ProfileName = null;
            this.ProfileSource = null;
            this.ProfileClassIdSpecified = false;
            this.Iso15745Reference = null;
            if (!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ProfileIdentification":
                                    // ReadString returns text content, so an empty
                                    // ProfileIdentification element gives an empty string, not
                                    // null, and counts as present for the check below.
                                    this.ProfileIdentification = reader.ReadString();
                                    continue;
                                case "ProfileRevision":
                                    this.ProfileRevision = reader.ReadString();
                                    continue;
                                case "ProfileName":
                                    this.ProfileName = reader.ReadString();
                                    continue;
                                case "ProfileSource":
                                    this.ProfileSource = reader.ReadString();
                                    continue;
                                case "ProfileClassID":
                                    {
                                        // ParseEnum is given Unknown as its fallback, and
                                        // ProfileClassIdSpecified is set whatever value results.
                                        this.ProfileClassId = EnumHelper.ParseEnum(reader.ReadString(), ProfileClassId.Unknown);
                                        this.ProfileClassIdSpecified = true;
                                        continue;
                                    }
                                case "ISO15745Reference":
                                    // Stored behind the IIso15745Reference interface but always
                                    // created as the concrete Iso15745Reference class.
                                    this.Iso15745Reference = new Iso15745Reference();
                                    this.Iso15745Reference.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            // After UnexpectedNodeType, this break leaves only the switch, so the
                            // while loop keeps reading.
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            // Six checks run in a fixed order, each told whether its child is absent; the null
            // tests are reliable only because of the reset above.
            SerializerHelper.ExpectIf(reader, this.ProfileIdentification == null, XmlNodeType.Element, "ProfileIdentification", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            SerializerHelper.ExpectIf(reader, this.ProfileRevision == null, XmlNodeType.Element, "ProfileRevision", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            SerializerHelper.ExpectIf(reader, this.ProfileName == null, XmlNodeType.Element, "ProfileName", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            SerializerHelper.ExpectIf(reader, this.ProfileSource == null, XmlNodeType.Element, "ProfileSource", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // An enum cannot be null, so presence is judged from the flag.
            SerializerHelper.ExpectIf(reader, !ProfileClassIdSpecified, XmlNodeType.Element, "ProfileClassID", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            SerializerHelper.ExpectIf(reader, this.Iso15745Reference == null, XmlNodeType.Element, "ISO15745Reference", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
        }

        #region Properties

        /// <summary>
        /// Null before ReadXml and whenever the ISO15745Reference child is missing.
        /// </summary>
        public IIso15745Reference Iso15745Reference { get; set; }

        public ProfileClassId ProfileClassId { get; set; }

        /// <summary>
        /// True only after a ProfileClassID element was read in the latest ReadXml call.
        /// </summary>
        public bool ProfileClassIdSpecified { get; set; }

        public string ProfileIdentification { get; set; }

        public string ProfileName { get; set; }

        public string ProfileRevision { get; set; }

        public string ProfileSource { get; set; }

        #endregion

    }
}
