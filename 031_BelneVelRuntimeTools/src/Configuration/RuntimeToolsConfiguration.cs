using System;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.RuntimeTools.Configuration
{
    /// <summary>
    /// 檔案 config
    /// </summary>
    [XmlRootAttribute("FieldbusConfigurationFile")]
    public class FieldbusConfigurationFile : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// name of the fieldbus configuration file
        /// </summary>
        [XmlAttribute("Name")]
        public String Name { get; set; }
    }

    /// <summary>
    /// 支援的DTM config
    /// </summary>
    [XmlRootAttribute("Dtm")]
    public class SupportedDtm : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets/sets the ProgId of the dtm to be installed.
        /// </summary>
        [XmlAttribute("ProgId")]
        public string ProgId { get; set; }
    }
}
