/*
 * XML-serializable file manipulations for one target platform and version, extending
 * BaseFileManipulationMetadata. The platform and version are written as attributes and each entry
 * as a FileManipulation element.
 */
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public class PlatformFileManipulationMetaData : BaseFileManipulationMetadata
    {
        public PlatformFileManipulationMetaData()
        {
            FileManipulations = new List<FileManipulationMetaData>();
        }

        [XmlArray("FileManipulations"), XmlArrayItem("FileManipulation", typeof(FileManipulationMetaData))]
        public List<FileManipulationMetaData> FileManipulations { get; set; }

        [XmlAttribute]
        public ControllerType TargetPlatform { get; set; }

        [XmlAttribute]
        public string TargetVersion { get; set; }

        /// <summary>
        /// Called by serializers that honor OnDeserialized; it turns a null FileManipulations into
        /// an empty list, matching the state the constructor sets up.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            if (FileManipulations == null)
            {
                FileManipulations = new List<FileManipulationMetaData>();
            }
        }
    }
}
