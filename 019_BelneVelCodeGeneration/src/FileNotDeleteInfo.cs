/*
 * Holds one file name, serialized as an XML attribute named FileName.
 */
namespace BelneVel.CodeGeneration
{
    using System.Xml.Serialization;

    public class FileNotDeleteInfo
    {
        [XmlAttribute]
        public string FileName { get; set; }
    }
}
