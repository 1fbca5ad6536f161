using System.Collections.Generic;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.UpdateManager.Contracts
{
    /// <summary>
    /// The <c>UpdateManagerConfiguration</c> information as defined by <see cref="SyritiaComponentConfiguration"/>
    /// </summary>
    public class UpdateManagerConfigurationSection : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The <c>UpdateManagerConfiguration</c> section name that should be used to identify this section.
        /// </summary>
        public static readonly string SectionName = "BelneVel.UpdateManagerConfiguration";

        /// <summary>
        /// Gets or sets the column width of the target list.
        /// </summary>
        [XmlAttribute]
        public int ColumnWidth { get; set; }

        /// <summary>
        /// Gets the definitions of the columns of the target list.
        /// </summary>
        public List<ColumnDefinitionItem> ColumnDefinitions { get; set; } = new List<ColumnDefinitionItem>();

        /// <summary>
        /// Gets or sets the information if the csv-file has a header row.
        /// </summary>
        [XmlAttribute]
        public bool HasHeader { get; set; }

        /// <summary>
        /// Gets or sets the mode of the csv-file to indicate if columns are separated by <see cref="Separator"/> or are fixed-width columns.
        /// </summary>
        [XmlAttribute]
        public string SeparationMode { get; set; }

        /// <summary>
        /// Gets or sets the separation character between the data columns.
        /// </summary>
        [XmlAttribute]
        public char Separator { get; set; }
    }
}
