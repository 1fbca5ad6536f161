/*
 * Pairs a version string with whether that version is supported; by Order, IsSupported is written
 * before Version.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Metadata for version dependencies
    /// </summary>
    public class DependencyVersionMetaData
    {
        [XmlElement(Order = 0)]
        public bool IsSupported { get; set; }

        [XmlElement(Order = 1)]
        public string Version { get; set; }
    }
}
