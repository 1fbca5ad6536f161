/*
 * Configuration entry that is serialized to XML with Name and Value as attributes; ToString shows
 * it as "ConfigItem (name:value)".
 */
using Syritia.Components;
using System;
using System.Xml.Serialization;

namespace BelneVel.Common.Technology.TechHandler2.Configuration
{
    [XmlRoot("ConfigItem")]
    public class ConfigItem : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute]
        public string Value
        {
            get;
            set;
        }

        public override string ToString()
        {
            return String.Format("ConfigItem ({0}:{1})", Name, Value);
        }
    }
}
