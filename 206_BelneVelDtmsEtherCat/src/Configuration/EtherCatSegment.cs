/*
 * Reads one segment element into its scalar settings and its list of Configuration children, then
 * picks the configuration that fits a device. ReadXml fills the settings from attributes and
 * appends each Configuration child in document order. GetConfiguration walks that list and falls
 * back to GetDefaultConfiguration, so the list order decides which match wins.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Configuration;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal class EtherCatSegment : IXmlReadable
    {
        #region IXmlReadable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "EtherCatSegment");
            bool isEmptyElement = reader.IsEmptyElement;
            // Created before anything else, so after ReadXml the list is empty rather than null
            // for an empty element, and GetConfiguration can iterate it.
            Configurations = new List<Configuration>();
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                // Attributes are matched by exact, case-sensitive name. An attribute that is left
                // out keeps the type's default, such as 0 for port or false for visible.
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;

                    case "port":
                        Port = SerializerHelper.ReadContentAsUShort(reader);
                        break;

                    case "name":
                        Name = reader.ReadContentAsString();
                        break;

                    case "instanceNumber":
                        InstanceNumber = SerializerHelper.ReadContentAsUShort(reader);
                        break;

                    case "byteOffset":
                        ByteOffset = SerializerHelper.ReadContentAsUShort(reader);
                        break;

                    case "cycleTime":
                        CycleTime = SerializerHelper.ReadContentAsUInt(reader);
                        break;

                    case "controlDc":
                        ControlDc = reader.ReadContentAsBoolean();
                        break;

                    case "visible":
                        Visible = reader.ReadContentAsBoolean();
                        break;

                    default:
                        // Prefixed namespace declarations such as xmlns:x are skipped here too;
                        // any other unknown attribute is reported.
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            // Only Configuration children are accepted; each one parses its own
                            // subtree before it is added.
                            if (reader.LocalName == "Configuration")
                            {
                                Configuration configuration = new Configuration();
                                configuration.ReadXml(reader);
                                Configurations.Add(configuration);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;

                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        #region Properties

        public ushort ByteOffset { get; set; }

        public List<Configuration> Configurations { get; set; }

        public bool ControlDc { get; set; }

        public uint CycleTime { get; set; }

        public ushort InstanceNumber { get; set; }

        public string Name { get; set; }

        public ushort Port { get; set; }

        public bool Visible { get; set; }

        #endregion

        /// <summary>
        /// Returns the first configuration, in document order, that has a target product matching
        /// the firmware version and product class. Example: with A targeting one product and B
        /// targeting none, a matching device gets A and any other device gets B.
        /// </summary>
        public Configuration GetConfiguration(string firmwareVersion, ProductClass productClass)
        {
            foreach (Configuration config in Configurations)
            {
                foreach (Product product in config.TargetVersions)
                {
                    if (product.Matches(firmwareVersion, productClass))
                    {
                        return config;
                    }
                }
            }

            return GetDefaultConfiguration();
        }

        /// <summary>
        /// The default is the first configuration with no target versions. If there is none,
        /// ElementNotAvailableException is thrown, so GetConfiguration throws for any device that
        /// matches no target.
        /// </summary>
        private Configuration GetDefaultConfiguration()
        {
            foreach (Configuration config in Configurations)
            {
                if (config.TargetVersions.Count == 0)
                {
                    return config;
                }
            }

            throw new System.Windows.Automation.ElementNotAvailableException("Configuration");
        }
    }
}
