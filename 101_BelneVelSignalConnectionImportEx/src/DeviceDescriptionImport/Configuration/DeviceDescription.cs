/*
 * Holds one device description entry read by XmlSerializer: a provider type name, the file-name
 * patterns it handles, and DTM class ids listed under a Dtms element.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport.Configuration
{
    using System;
    using System.Xml.Serialization;

    public class DeviceDescription
    {
        public string Fieldbus { get; set; }

        public string Abbreviation { get; set; }

        public string Format { get; set; }

        [XmlElement("FilePattern")]
        public string[] FilePattern { get; set; }

        public string Provider { get; set; }

        [XmlArray("Dtms")]
        [XmlArrayItem("ClassId")]
        public Guid[] ClassIds { get; set; }

        /// <summary>
        /// Not serialized and always true, so GetProvider considers every entry.
        /// </summary>
        [XmlIgnore]
        internal bool Installed => true;
    }
}
