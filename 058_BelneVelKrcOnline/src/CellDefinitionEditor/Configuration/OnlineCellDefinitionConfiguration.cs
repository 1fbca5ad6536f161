namespace BelneVel.KrcOnline.CellDefinitionEditor.Configuration
{
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// Configuration for the online cell definition page.
    /// </summary>
    [XmlRoot("OnlineCellDefinition")]
    public class OnlineCellDefinitionConfiguration : SyritiaComponentConfiguration
    {
		/// <summary>
		/// Name of the section.
		/// </summary>
		public const string SectionName = "BelneVel.OnlineCellDefinition";

		#region properties

		/// <summary>
		///  Gets or sets the value for "suppress delete cell" message.
		/// </summary>
		[XmlAttribute("SuppressDeleteCellMessage")]
		public bool SuppressDeleteCellMessage { get; set; }

		/// <summary>
		///  Gets or sets the value for "suppress remove controller from cell" message.
		/// </summary>
		[XmlAttribute("SuppressRemoveControllerFromCellMessage")]
		public bool SuppressRemoveControllerFromCellMessage { get; set; }

		/// <summary>
		///  Gets or sets the value for "suppress move controller to cell" message.
		/// </summary>
		[XmlAttribute("SuppressMoveControllerToCellMessage")]
		public bool SuppressMoveControllerToCellMessage { get; set; }

        /// <summary>
        ///  Gets or sets the value for "suppress delete selection" message.
        /// </summary>
        [XmlAttribute("SuppressDeleteSelectionMessage")]
        public bool SuppressDeleteSelectionMessage { get; set; }

		#endregion
	}
}
