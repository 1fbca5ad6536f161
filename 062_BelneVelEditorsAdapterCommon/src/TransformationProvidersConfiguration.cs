namespace BelneVel.EditorsAdapter.Common
{
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// Wrapper for the TransformationProvider UI Element
    /// </summary>
    [XmlRoot("TransformationProvider")]
    public class TransformationProvidersConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Members

        /// <summary>
        /// Name of the section that can be intiailized
        /// </summary>
        public const string SectionName = "BelneVel.EditorsAdapter.TransformationProviders";

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        [XmlAttribute("Priority")]
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        /// <value>
        /// The Type.
        /// </value>
        [XmlAttribute("Type")]
        public string Type { get; set; }
        #endregion
    }
}
