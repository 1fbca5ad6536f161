namespace BelneVel.Common.ApplicationServices.MainWindow
{
	using System;

	/// <summary>
	/// WtsSessionChanged event args.
	/// </summary>
	public class WtsSessionChangedEventArgs : EventArgs
	{
		private WtsConnectionState connectionState;

		/// <summary>
		/// Initializes a new instance of the <see cref="WtsSessionChangedEventArgs"/> class
		/// </summary>
		/// <param name="connectionState">Current connection State</param>
		public WtsSessionChangedEventArgs(WtsConnectionState connectionState)
		{
			// The state is captured when the event is raised and cannot change afterwards, so each
			// handler sees the same value.
			this.connectionState = connectionState;
		}

		/// <summary>
		/// Gets the current connection state.
		/// </summary>
		public WtsConnectionState ConnectionState
		{
			get
			{
				return this.connectionState;
			}
		}
	}
}
