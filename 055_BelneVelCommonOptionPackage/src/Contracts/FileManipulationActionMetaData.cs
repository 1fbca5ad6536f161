/*
 * Describes one file manipulation step for XmlSerializer. Its name and action type are attributes,
 * and its inputs are child elements written in their Order sequence. Files starts as an empty
 * list, so callers can add entries without a null check and a new action writes an empty Files
 * element.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using AtomsServices.Interfaces.FileManipulation;

    public class FileManipulationActionMetaData
    {
        public FileManipulationActionMetaData()
        {
            Files = new List<AdditionalFileMetaData>();
        }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// The property is named ActionType, but the XML attribute is named Type.
        /// </summary>
        [XmlAttribute("Type")]
        public FileManipulationActionType ActionType { get; set; }

        [XmlElement(Order = 0)]
        public string ControlFile { get; set; }

        [XmlElement(Order = 1)]
        public FileManipulationTool Tool { get; set; }

        [XmlElement(Order = 2)]
        public string OldFile { get; set; }

        [XmlElement(Order = 3)]
        public string Condition { get; set; }

        [XmlElement(Order = 5)]
        public string UpgradeFile { get; set; }

        [XmlElement(Order = 6)]
        public string AdditionalParameter { get; set; }

        [XmlArrayItem("File", typeof(AdditionalFileMetaData))]
        [XmlArray("Files", Order = 7)]
        public List<AdditionalFileMetaData> Files { get; set; }

        [XmlElement(Order = 8)]
        public string Comment { get; set; }
    }
}
