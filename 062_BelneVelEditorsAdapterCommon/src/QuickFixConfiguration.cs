namespace BelneVel.EditorsAdapter.Common
{
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// Wrapper for the QuickFix UI Element
    /// </summary>
    [XmlRoot("QuickFix")]
    public class QuickFixConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Public Properties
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
