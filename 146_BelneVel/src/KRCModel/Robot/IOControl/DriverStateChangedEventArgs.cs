namespace BelneVel.KRCModel.Robot.IOControl
{
	using System;

	/// <summary>
	/// Provides data for events that report changed driver states.
	/// </summary>
	public class DriverStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Array containing the new values of the monitored drivers.
		/// </summary>
		public readonly bool[] DriverState;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DriverStateChangedEventArgs"/> class.
		/// </summary>
		/// <param name="driverState">The new values of the monitored drivers.</param>
		public DriverStateChangedEventArgs(bool[] driverState)
		{
			// The array is stored as given and not copied, so later changes by the sender are
			// visible to handlers.
			DriverState = driverState;
		}
	}
}
