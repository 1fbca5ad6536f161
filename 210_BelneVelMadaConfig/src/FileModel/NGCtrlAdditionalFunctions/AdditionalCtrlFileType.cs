/*
 * One extra controller file: its FileName and an isActive flag written as true or false.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrlAdditionalFunctions
{
    public class AdditionalCtrlFileType
    {
        [XmlAttribute]
        public string FileName { get; set; }

        [XmlAttribute]
        public bool isActive { get; set; }
    }
}
