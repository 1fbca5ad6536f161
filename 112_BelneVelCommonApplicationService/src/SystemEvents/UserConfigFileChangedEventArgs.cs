namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	using System;

	/// <summary>
	/// Event arguments for user configuration file change events
	/// </summary>
	public class UserConfigFileChangedEventArgs : EventArgs
	{
		private bool restoreAllPerformed;

		/// <summary>
		/// Initializes a new instance of the <see cref="UserConfigFileChangedEventArgs"/> class
		/// </summary>		
		/// <param name="restoreAllPerformed">Indicates if config file was recreated by restore all mechanism</param>
		public UserConfigFileChangedEventArgs(bool restoreAllPerformed)
		{
			// Stored once and exposed with no setter, so every handler of one event sees the same
			// value.
			this.restoreAllPerformed = restoreAllPerformed;
		}

		/// <summary>
		/// Gets a value indicating whether restore all has been performed 
		/// </summary>
		public bool WasRestoreAllPerformed
		{
			get
			{
				return this.restoreAllPerformed;
			}
		}
	}
}
