namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using System;

	/// <summary>
	/// Provides data for ControllerChanged event.
	/// </summary>
	public class ControllerChangedEventArgs : EventArgs
	{
		#region Constructors

		/// <param name="controllerId">Controller id.</param>
		public ControllerChangedEventArgs(string controllerId)
		{
			// The controller id is stored as given; null is not rejected.
			ControllerId = controllerId;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		#endregion
	}
}
