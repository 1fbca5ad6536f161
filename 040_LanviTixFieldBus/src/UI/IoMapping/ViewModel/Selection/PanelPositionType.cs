namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection
{
	/// <summary>
	/// Enumeration contains every possible position type for io-mapping view side panels.
	/// </summary>
	public enum PanelPositionType
	{
		/// <summary>
		/// The left panel
		/// </summary>
		LeftPanel = 0,

		/// <summary>
		/// The right panel
		/// </summary>
		RightPanel = 1,

		/// <summary>
		/// The bottom panel
		/// </summary>
		BottomPanel = 2,

		/// <summary>
		/// The left panel (name of the other version)
		/// </summary>
		Left = LeftPanel,

		/// <summary>
		/// The right panel (name of the other version)
		/// </summary>
		Right = RightPanel
	}
}
