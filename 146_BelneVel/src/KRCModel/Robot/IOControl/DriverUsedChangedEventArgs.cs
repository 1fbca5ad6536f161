namespace BelneVel.KRCModel.Robot.IOControl
{
	using System;

	/// <summary>
	/// Provides data for events that report changed driver usage.
	/// </summary>
	public class DriverUsedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Array containing the new values of the monitored drivers.
		/// </summary>
		public readonly bool[] DriverUsed;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DriverUsedChangedEventArgs"/> class.
		/// </summary>
		/// <param name="driverUsed">The new values of the monitored drivers.</param>
		public DriverUsedChangedEventArgs(bool[] driverUsed)
		{
			// The array is stored as given and not copied, so later changes by the sender are
			// visible to handlers.
			DriverUsed = driverUsed;
		}
	}
}
