namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using System;

	/// <summary>
	/// Event argument for new kinematic selected in ecat project.
	/// </summary>
	public class KinematicChangedEventArgs : EventArgs
	{
		#region Constructors

		/// <param name="controllerId">Controller id.</param>
		/// <param name="isAnyKinematicAvailable">Information about any kinematic</param>
		public KinematicChangedEventArgs(string controllerId, bool isAnyKinematicAvailable)
		{
			// Stored without validation. A false value still carries the controller id it refers
			// to.
			ControllerId = controllerId;
			IsAnyKinematicAvailable = isAnyKinematicAvailable;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		/// <summary>
		/// Gets a value indicating whether the kinematic is available.
		/// </summary>
		public bool IsAnyKinematicAvailable { get; }

		#endregion
	}
}
