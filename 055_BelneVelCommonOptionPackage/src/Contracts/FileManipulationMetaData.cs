/*
 * Describes the manipulations of one target file: attributes for its name, search mode, history
 * flags and an optional depending option, plus an ordered list of actions. It derives from the
 * empty base type, so KopFileMetadata can keep it in one list with the platform variant.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class FileManipulationMetaData : BaseFileManipulationMetadata
    {
        public FileManipulationMetaData()
        {
            Actions = new List<FileManipulationActionMetaData>();
        }

        [XmlAttribute]
        public string TargetFile { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool IsRecursiveSearch { get; set; }

        [XmlAttribute]
        public bool IgnoreFileHistoryOnReinstall { get; set; }

        [XmlAttribute]
        public bool IgnoreFileHistoryOnUpdate { get; set; }

        [XmlAttribute]
        public string DependingOption { get; set; }

        /// <summary>
        /// With no XmlArray attribute, the container element takes the property name Actions, and
        /// each entry is written as an Action element.
        /// </summary>
        [XmlArrayItem("Action", typeof(FileManipulationActionMetaData))]
        public List<FileManipulationActionMetaData> Actions { get; set; }
    }
}
