/*
 * XML-serializable description of an active device: a name and description written as attributes,
 * plus file paths written as FilePath elements.
 */
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public class ActiveDeviceMetaData
    {
        public ActiveDeviceMetaData()
        {
            FilePaths = new List<string>();
        }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlArray, XmlArrayItem("FilePath", typeof(string))]
        public List<string> FilePaths { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }
}
