/*
 * Holds the XML settings for one user file: its path, and whether its file history is ignored on
 * reinstall and on update.
 */
using System;
using System.Xml.Serialization;


namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class UserFilesConfiguration : ICloneable
    {
        [XmlAttribute]
        public string UserFilePath { get; set; }

        /// <summary>
        /// Read and written as the XML attribute IgnoreFileHistory, not under the property's own
        /// name.
        /// </summary>
        [XmlAttribute("IgnoreFileHistory")]
        public bool IgnoreFileHistoryOnReinstall { get; set; }

        [XmlAttribute]
        public bool IgnoreFileHistoryOnUpdate { get; set; }

        /// <summary>
        /// XmlSerializer's "Specified" convention: this flag decides whether
        /// IgnoreFileHistoryOnUpdate is written, and it is set when that attribute is present on
        /// read.
        /// </summary>
        [XmlIgnore]
        public bool IgnoreFileHistoryOnUpdateSpecified { get; set; }

        public object Clone()
        {
            // A shallow copy, which is enough because every member is a string or a bool.
            return MemberwiseClone();
        }
    }
}
