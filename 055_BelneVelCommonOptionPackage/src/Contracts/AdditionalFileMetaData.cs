/*
 * Holds a name and path pair that XmlSerializer reads and writes as attributes of a single file
 * element.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System.Xml.Serialization;

    public class AdditionalFileMetaData
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Path { get; set; }
    }
}
