/*
 * Reads a GSDML ProfileBody element by handing each of its three children, DeviceIdentity,
 * DeviceFunction and ApplicationProcess, to a new object's own ReadXml, then checking that all
 * three were found. Each child reader must leave the reader on that child's last node, because the
 * loop's next Read call steps on from there. The element takes no attributes besides namespace
 * declarations.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ProfileBody : IProfileBody, IXmlReadable
    {
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileBody", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var empty = reader.IsEmptyElement;
            // This loop only filters: a plain xmlns declaration is matched by Name and prefixed
            // xmlns:x declarations by Prefix, and any other attribute goes to UnexpectedAttribute.
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                if (reader.Name == "xmlns") continue;
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DeviceIdentity":
                                    // A repeated child replaces the object read earlier, so the
                                    // last occurrence wins.
                                    this.DeviceIdentity = new DeviceIdentity();
                                    this.DeviceIdentity.ReadXml(reader);
                                    // This continue restarts the while loop, not the switch, so
                                    // the outer Element case needs no break.
                                    continue;
                                case "DeviceFunction":
                                    this.DeviceFunction = new DeviceFunction();
                                    this.DeviceFunction.ReadXml(reader);
                                    continue;
                                case "ApplicationProcess":
                                    this.ApplicationProcess = new ApplicationProcess();
                                    this.ApplicationProcess.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // These three checks run whether or not the element had content, each told whether its
            // child is still null.
            SerializerHelper.ExpectIf(reader, this.DeviceIdentity == null, XmlNodeType.Element, "DeviceIdentity", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            SerializerHelper.ExpectIf(reader, this.DeviceFunction == null, XmlNodeType.Element, "DeviceFunction", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            SerializerHelper.ExpectIf(reader, this.ApplicationProcess == null, XmlNodeType.Element, "ApplicationProcess", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
        }

        #region Properties

        /// <summary>
        /// Typed as interfaces, though ReadXml always stores the concrete DeviceIdentity,
        /// DeviceFunction and ApplicationProcess classes.
        /// </summary>
        public IApplicationProcess ApplicationProcess { get; set; }
        public IDeviceFunction DeviceFunction { get; set; }
        public IDeviceIdentity DeviceIdentity { get; set; }

        #endregion
    }
}
