/*
 * XML-serializable file update actions for one target platform and version, extending
 * BaseFileUpdateActionMetadata. The platform and version are written as attributes and each entry
 * as a FileUpdateAction element.
 */
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public class PlatformFileUpdateActionMetaData : BaseFileUpdateActionMetadata
    {
        public PlatformFileUpdateActionMetaData()
        {
            FileUpdateActions = new List<FileUpdateActionsMetadata>();
        }

        [XmlArray("FileUpdateActions"), XmlArrayItem("FileUpdateAction", typeof(FileUpdateActionsMetadata))]
        public List<FileUpdateActionsMetadata> FileUpdateActions { get; set; }

        [XmlAttribute]
        public ControllerType TargetPlatform { get; set; }

        [XmlAttribute]
        public string TargetVersion { get; set; }

        /// <summary>
        /// Called by serializers that honor OnDeserialized; it turns a null FileUpdateActions into
        /// an empty list, matching the state the constructor sets up.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            if (FileUpdateActions == null)
            {
                FileUpdateActions = new List<FileUpdateActionsMetadata>();
            }
        }
    }
}
