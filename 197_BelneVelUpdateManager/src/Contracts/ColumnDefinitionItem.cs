using System.Xml.Serialization;

namespace BelneVel.UpdateManager.Contracts
{
    /// <summary>
    /// One stored column of the target list import: which column of the file holds which value.
    /// </summary>
    public class ColumnDefinitionItem
    {
        /// <summary>
        /// Gets or sets the name of the value (see <c>FileImporter.Model.ColumnDefinition</c>).
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the index of the file's column that holds the value.
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }
    }
}
