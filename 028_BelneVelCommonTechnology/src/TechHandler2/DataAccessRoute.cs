namespace BelneVel.Common.Technology.TechHandler2
{
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// A route from a tree path to a source specific path.
    /// </summary>
    public class DataAccessRoute : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the source specific path.
        /// </summary>
        /// <value>
        /// The source specific path.
        /// </value>
        [XmlAttribute]
        public string SpecificPath { get; set; }

        /// <summary>
        /// Gets or sets the tree path.
        /// </summary>
        /// <value>
        /// The tree path.
        /// </value>
        [XmlAttribute]
        public string TreePath { get; set; }
    }
}
