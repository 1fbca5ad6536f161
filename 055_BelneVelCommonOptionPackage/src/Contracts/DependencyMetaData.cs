/*
 * Describes one dependency entry for XmlSerializer: its type, its identifier, its supported
 * versions and its dependent options. Callers see the optional ignore flag as a nullable bool, but
 * the serializer sees it as a string. As a result, an unset flag writes no element, and text read
 * from a file is parsed leniently. Both lists start empty and are reset to empty after
 * deserialization, so callers can iterate them without null checks.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using BelneVel.Contracts.DeviceInfo;

    public class DependencyMetaData
    {
        public DependencyMetaData()
        {
            Versions = new List<DependencyVersionMetaData>();
            Options = new List<DependencyOptionMetaData>();
        }

        [XmlElement(Order = 0)]
        public DependencyType DependencyType { get; set; }

        [XmlElement(Order = 1)]
        public string Identifier { get; set; }

        [XmlIgnore]
        public bool? IgnoreDependencyInWoVOptionManagement { get; set; }

        /// <summary>
        /// Order 3 places this element between Versions (2) and Options (4). Because IsNullable is
        /// false, a null getter result omits the element instead of writing a nil marker.
        /// </summary>
        [XmlElement(Order = 3, IsNullable = false, ElementName = "IgnoreDependencyInWoVOptionManagement")]
        public string IgnoreDependencyInWoVOptionManagementSerialized
        {
            get
            {
                // A set flag is written as lower-case "true" or "false"; an unset flag yields
                // null.
                return IgnoreDependencyInWoVOptionManagement?.ToString().ToLowerInvariant();
            }

            set
            {
                // Null or empty text clears the flag. Any other text goes through
                // ConvertToBoolean, so "TRUE" or "1" give true and "yes" gives false.
                IgnoreDependencyInWoVOptionManagement = !string.IsNullOrEmpty(value) ? (bool?)ConvertToBoolean(value) : null;
            }
        }

        [XmlArrayItem("Option", typeof(DependencyOptionMetaData))]
        [XmlArray("Options", Order = 4)]
        public List<DependencyOptionMetaData> Options { get; set; }

        [XmlArrayItem("DependencyVersion", typeof(DependencyVersionMetaData))]
        [XmlArray("Versions", Order = 2)]
        public List<DependencyVersionMetaData> Versions { get; set; }

        /// <summary>
        /// Compares without regard to case against "true" and "1" only; every other text is false.
        /// </summary>
        private static bool ConvertToBoolean(string value)
        {
            return string.Equals(value, "true", StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(value, "1", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Restores an empty list for either collection left null by a serializer that runs this
        /// callback, matching what the constructor sets up.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (Versions == null)
            {
                Versions = new List<DependencyVersionMetaData>();
            }

            if (Options == null)
            {
                Options = new List<DependencyOptionMetaData>();
            }
        }
    }
}
