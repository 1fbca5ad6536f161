namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
	/// <summary>
	/// Provides data for DataChanged event.
	/// </summary>
	public class CellSpaceCornerEventArgs
	{
		#region Constructors

		/// <param name="cornerId">Corner id.</param>
		/// <param name="controllerId">Controller id.</param>
		public CellSpaceCornerEventArgs(uint cornerId, string controllerId)
		{
			// With this overload, ValidationInfo stays null, so readers must allow for it missing.
			CornerId = cornerId;
			ControllerId = controllerId;
		}
		/// <param name="cornerId">Corner id.</param>
		/// <param name="controllerId">Controller id.</param>
		/// <param name="validationInfo">validation object to report detailed validation results.</param>
		public CellSpaceCornerEventArgs(uint cornerId, string controllerId, ICellSpaceCornerValidationInfo validationInfo)
		{
			CornerId = cornerId;
			ControllerId = controllerId;
			// The validation object is held by reference, so results the handler adds are visible
			// to the code that raised the event.
			ValidationInfo = validationInfo;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }
		/// <summary>
		/// Gets the cell space corner id.
		/// </summary>
		public uint CornerId { get; }
		/// <summary>
		/// Gets the validation info for the corner.
		/// </summary>
		public ICellSpaceCornerValidationInfo ValidationInfo { get;}
		#endregion
	}
}
