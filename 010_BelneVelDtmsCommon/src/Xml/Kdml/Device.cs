/*
 * Maps a Device element made of six optional attributes, each paired with a Specified flag, and an
 * optional IOChannelList child read into the IOChannels array. ReadXml fills the attributes first,
 * then scans the children, handing IOChannelList to SerializerHelper.ReadArray with IOChannel as
 * the item name. WriteXml writes only the attributes whose flag is true and then passes IOChannels
 * to WriteArray under the same IOChannelList name. KdmlProfile creates a Device and calls these
 * methods for its single Device child.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Kdml {
    public class Device : IXmlSerializable, IXmlReadable, IXmlWritable {
        public string Name { get; set; }

        /// <summary>
        /// Set by ReadXml when the Name attribute is present. A Name assigned in code without
        /// setting this flag is not written.
        /// </summary>
        public bool NameSpecified { get; set; }

        public string Version { get; set; }

        public bool VersionSpecified { get; set; }

        public string Icon { get; set; }

        public bool IconSpecified { get; set; }

        public string Vendor { get; set; }

        public bool VendorSpecified { get; set; }

        public string Creator { get; set; }

        public bool CreatorSpecified { get; set; }

        /// <summary>
        /// Read with ReadContentAsDateTime, so the attribute text must be in a form XmlReader
        /// accepts as a date and time.
        /// </summary>
        public DateTime Date { get; set; }

        public bool DateSpecified { get; set; }

        /// <summary>
        /// ReadXml assigns this only when an IOChannelList child appears. Without one, any earlier
        /// value stays in place.
        /// </summary>
        public IOChannel[] IOChannels { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Device");


            // Taken before moving to attributes, because IsEmptyElement is false once the reader
            // is on an attribute node.
            var isEmpty = reader.IsEmptyElement;

            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                // A recognised name assigns its property and continues. An unknown name falls
                // through to the prefix check, so only xmlns-prefixed declarations are tolerated.
                // Unlike Variable and KdmlProfile, xsi:schemaLocation attributes are not accepted
                // here.
                switch (attributeKey) {
                    case "xmlns": continue;
                    case "Name": {
                            // On an attribute node, ReadContentAsString returns the attribute's
                            // value.
                            Name = reader.ReadContentAsString();
                            NameSpecified = true;
                            continue;
                        }
                    case "Version": {
                            Version = reader.ReadContentAsString();
                            VersionSpecified = true;
                            continue;
                        }
                    case "Icon": {
                            Icon = reader.ReadContentAsString();
                            IconSpecified = true;
                            continue;
                        }
                    case "Vendor": {
                            Vendor = reader.ReadContentAsString();
                            VendorSpecified = true;
                            continue;
                        }
                    case "Creator": {
                            Creator = reader.ReadContentAsString();
                            CreatorSpecified = true;
                            continue;
                        }
                    case "Date": {
                            Date = reader.ReadContentAsDateTime();
                            DateSpecified = true;
                            continue;
                        }
                }
                if (reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                // IOChannelList is the only child accepted. A second IOChannelList
                                // replaces the array read from the first.
                                if (reader.LocalName == "IOChannelList") {
                                    this.IOChannels = SerializerHelper.ReadArray<IOChannel>(reader, "IOChannel");
                                    break;
                                }
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment: {
                                break;
                            }
                        case XmlNodeType.Whitespace: {
                                break;
                            }
                        default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Attributes are written in a fixed order, Name through Date, whatever order they had on
        /// input.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Device");

            //Name
            if (this.NameSpecified) {
                SerializerHelper.WriteAttribute(writer, "Name", this.Name);
            }

            //Version
            if (this.VersionSpecified) {
                SerializerHelper.WriteAttribute(writer, "Version", this.Version);
            }

            //Icon
            if (this.IconSpecified) {
                SerializerHelper.WriteAttribute(writer, "Icon", this.Icon);
            }

            //Vendor
            if (this.VendorSpecified) {
                SerializerHelper.WriteAttribute(writer, "Vendor", this.Vendor);
            }

            //Creator
            if (this.CreatorSpecified) {
                SerializerHelper.WriteAttribute(writer, "Creator", this.Creator);
            }

            //Date
            if (this.DateSpecified) {
                SerializerHelper.WriteAttribute(writer, "Date", this.Date);
            }

            //IOChannels
            SerializerHelper.WriteArray<IOChannel>(writer, null, "IOChannelList", "", this.IOChannels);

            // IOChannels is passed to WriteArray whatever its value, and the IOChannelList wrapper
            // name matches the one ReadXml looks for.
            writer.WriteEndElement();
        }
    }
}
