/*
 * XML-serializable set of dependencies for one target platform and version. The platform and
 * version are written as attributes and each entry as a Dependency element.
 */
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public class PlatformDependencyMetaData
    {
        public PlatformDependencyMetaData()
        {
            Dependencies = new List<DependencyMetaData>();
        }

        [XmlArray("Dependencies"), XmlArrayItem("Dependency", typeof(DependencyMetaData))]
        public List<DependencyMetaData> Dependencies { get; set; }

        [XmlAttribute]
        public ControllerType TargetPlatform { get; set; }

        [XmlAttribute]
        public string TargetVersion { get; set; }

        /// <summary>
        /// Called by serializers that honor OnDeserialized; it replaces a null Dependencies with an
        /// empty list, so readers can enumerate it without a null check.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            if (Dependencies == null)
            {
                Dependencies = new List<DependencyMetaData>();
            }
        }
    }
}
