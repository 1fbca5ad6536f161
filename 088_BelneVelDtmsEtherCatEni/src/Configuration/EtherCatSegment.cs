/*
 * Holds one EtherCAT segment from the configuration: its name, a default configuration file name,
 * and the firmware-specific ConfigurationFile alternatives. ReadXml fills these from an
 * EtherCatSegment element, passing each ConfigurationFile child to ConfigurationFile.ReadXml.
 * GetConfigurationFile then picks the file name for a given firmware version, falling back to the
 * default. The DTM matches Name against its device description name to find the segment.
 */
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Base.Configuration;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCatEni.Configuration
{
    internal class EtherCatSegment : IXmlReadable
    {
        public string Name { get; set; }
        public string ConfigFile { get; set; }
        public List<ConfigurationFile> ConfigurationFiles { get; set; }
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EtherCatSegment");
            // This is set before the empty-element check, so a segment without children still has
            // an empty list for GetConfigurationFile to walk.
            this.ConfigurationFiles = new List<ConfigurationFile>();
            bool IsEmpty = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i += -1)
            {
                reader.MoveToAttribute(i);
                if ((reader.Name == "xmlns"))
                {
                }
                else
                {
                    if ((reader.Name == "name"))
                    {
                        this.Name = reader.ReadContentAsString();
                    }
                    else
                    {
                        if ((reader.Name == "configFile"))
                        {
                            // The configFile attribute is the fallback result of
                            // GetConfigurationFile when no ConfigurationFile entry targets the
                            // firmware.
                            this.ConfigFile = reader.ReadContentAsString();
                        }
                        else
                        {
                            if ((reader.Prefix == "xmlns"))
                            {
                            }
                            else
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                        }
                    }
                }
            }
            if (!(IsEmpty))
            {
                while (reader.Read())
                {
                    XmlNodeType nt = reader.NodeType;
                    if ((nt == XmlNodeType.EndElement))
                    {
                        break;
                    }
                    if ((nt == XmlNodeType.Element))
                    {
                        if ((reader.LocalName == "ConfigurationFile"))
                        {
                            var configurationFile = new ConfigurationFile();
                            configurationFile.ReadXml(reader);
                            this.ConfigurationFiles.Add(configurationFile);
                            continue;
                        }
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                    if ((nt == XmlNodeType.Whitespace))
                    {
                        continue;
                    }
                    if ((nt == XmlNodeType.Comment))
                    {
                        continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
        }

        /// <summary>
        /// Entries are searched in document order, and within each entry its TargetVersions in
        /// order; the Name of the first entry with any matching version is returned. For example,
        /// with entries B and C where only C has a matching target, C's name is returned; with no
        /// match, the configFile value is returned. Matching uses Product.Matches with
        /// ProductClass.None.
        /// </summary>
        public string GetConfigurationFile(string firmwareVersion)
        {
            foreach (var config in ConfigurationFiles)
            {
                foreach (var version in config.TargetVersions)
                {
                    if (version.Matches(firmwareVersion, Base.Configuration.ProductClass.None))
                    {
                        return config.Name;
                    }
                }
            }

            // This is null when the element had no configFile attribute.
            return ConfigFile;
        }
    }
}
