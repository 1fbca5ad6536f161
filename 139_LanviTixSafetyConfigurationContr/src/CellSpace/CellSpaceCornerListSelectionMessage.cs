namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
	/// <summary>
	/// Provides data for CellSpaceCornerListSelection subscriber.
	/// </summary>
	public class CellSpaceCornerListSelectionMessage
	{
		#region Constructors

		/// <param name="cornerId">Corner id.</param>
		/// <param name="controllerId">Controller id.</param>
		public CellSpaceCornerListSelectionMessage(uint cornerId, string controllerId)
		{
			// Corner ids are unsigned, so a negative corner cannot be requested. The id is not
			// checked against existing corners.
			CornerId = cornerId;
			ControllerId = controllerId;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		/// <summary>
		/// Gets the Corner id.
		/// </summary>
		public uint CornerId { get; }

		#endregion
	}
}
