/*
 * Defines the XML shape of a user-file backup. The root records the option name and version as
 * attributes and holds one FileHistoryFileMapping child per file. Each mapping links an original
 * file path to the name of its copy in the backup folder, plus a deleted flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    [System.Serializable]
    public class FileHistoryBackupMetaData
    {
        public FileHistoryBackupMetaData()
        {
            // Starts the list empty so it is never null on a new instance, and deserialized
            // mappings are added to it.
            this.FileHistoryFileMappings = new List<FileHistoryFileMapping>();
        }

        /// <summary>
        /// Without a wrapping collection element, each mapping is written as a direct child of the
        /// root element.
        /// </summary>
        [XmlElement(typeof (FileHistoryFileMapping), ElementName = "FileHistoryFileMapping")]
        public List<FileHistoryFileMapping> FileHistoryFileMappings { get; set; }

        [XmlAttribute]
        public string OptionName { get; set; }

        [XmlAttribute]
        public string OptionVersion { get; set; }
    }

    [System.Serializable]
    public class FileHistoryFileMapping
    {
        [XmlAttribute]
        public bool IsDeletedFile { get; set; }

        [XmlAttribute]
        public string SourceFilePath { get; set; }

        /// <summary>
        /// A bare file name that is combined with the backup folder when copying in either
        /// direction.
        /// </summary>
        [XmlAttribute]
        public string TargetFilePath { get; set; }
    }

    public class FileHistoryFile
    {
        public string SourceFilePath { get; set; }

        public bool IsDeletedFile { get; set; }
    }
}
