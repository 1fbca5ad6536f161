/*
 * Describes one file update action with its settings as attributes and its comment and source
 * files as elements. KopFileMetadata stores it through the empty base type.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using AtomsServices.Interfaces.FileManipulation;

    public class FileUpdateActionsMetadata : BaseFileUpdateActionMetadata
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Path { get; set; }

        [XmlElement]
        public string Comment { get; set; }

        /// <summary>
        /// This list has no initializer, so it is null on a new instance until it is set or read
        /// from XML.
        /// </summary>
        [XmlArray]
        [XmlArrayItem("SourceFile", typeof(string))]
        public List<string> SourceFiles { get; set; }

        [XmlAttribute]
        public string TargetFile { get; set; }

        [XmlAttribute]
        public FileManipulationTool Tool { get; set; }
    }
}
