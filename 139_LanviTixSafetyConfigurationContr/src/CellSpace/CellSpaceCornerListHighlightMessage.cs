namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
	/// <summary>
	/// Provides data for CellSpaceCornerListHighlight subscriber.
	/// </summary>
	public class CellSpaceCornerListHighlightMessage
	{
		#region Constructors

		///<param name="cornerId">Corner id.</param>
		///<param name="controllerId">Controller id.</param>
		/// <param name="isHighlighted">status of highlighting for corner item in the list view.</param>
		public CellSpaceCornerListHighlightMessage(uint cornerId, string controllerId, bool isHighlighted)
		{
			// This message carries both highlighting on and off; IsHighlighted tells subscribers
			// which one applies.
			CornerId = cornerId;
			ControllerId = controllerId;
			IsHighlighted = isHighlighted;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		/// <summary>
		/// Gets the corner id to select.
		/// </summary>
		public uint CornerId { get; }

		/// <summary>
		/// Gets highlighting status.
		/// </summary>
		public bool IsHighlighted { get; }
		#endregion
	}
}
