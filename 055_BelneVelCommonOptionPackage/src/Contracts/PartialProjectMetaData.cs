/*
 * XML-serializable data for a partial project, holding active devices and file paths. The
 * constructor creates both lists empty, so items can be added straight away.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public class PartialProjectMetaData
    {
        public PartialProjectMetaData()
        {
            FilePaths = new List<string>();
            ActiveDevices = new List<ActiveDeviceMetaData>();
        }

        [XmlArray, XmlArrayItem("ActiveDevice", typeof(ActiveDeviceMetaData))]
        public List<ActiveDeviceMetaData> ActiveDevices { get; set; }

        [XmlArray, XmlArrayItem("FilePath", typeof(string))]
        public List<string> FilePaths { get; set; }
    }
}
