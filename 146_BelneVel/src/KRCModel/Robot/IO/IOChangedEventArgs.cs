namespace BelneVel.KRCModel.Robot.IO
{
	using System;
	using System.Collections;

	/// <summary>
	/// Provides data for events that report changed inputs or outputs.
	/// </summary>
	public class IOChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Array containing the new values of the monitored inputs or outputs.
		/// </summary>
		public readonly BitArray NewValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="IOChangedEventArgs"/> class.
		/// </summary>
		/// <param name="newValue">The new values of the monitored inputs or outputs.</param>
		public IOChangedEventArgs(BitArray newValue)
		{
			// The array is stored as given and not copied, so later changes by the sender are
			// visible to handlers.
			NewValue = newValue;
		}
	}
}
