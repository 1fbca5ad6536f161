/*
 * Describes one dependent option by its identifier, its supported versions and an ignore flag.
 * Unlike DependencyMetaData, the flag here is a plain bool, so it is always written and reads as
 * false when absent. Versions starts empty and is reset to empty after deserialization if left
 * null.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Metadata file option dependencies (dependent option).
    /// </summary>
    public class DependencyOptionMetaData
    {
        public DependencyOptionMetaData()
        {
            Versions = new List<DependencyVersionMetaData>();
        }

        [XmlElement(Order = 0)]
        public string Identifier { get; set; }

        [XmlElement(Order = 2)]
        public bool IgnoreDependencyInWoVOptionManagement { get; set; }

        [XmlArrayItem("DependencyVersion", typeof(DependencyVersionMetaData))]
        [XmlArray("Versions", Order = 1)]
        public List<DependencyVersionMetaData> Versions { get; set; }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (Versions == null)
            {
                Versions = new List<DependencyVersionMetaData>();
            }
        }
    }
}
