namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;

	/// <summary>
	/// Provides event data for the display events.
	/// </summary>
	public class DisplayEventArgs : EventArgs
	{
		private DisplaySource displaySource;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayEventArgs"/> class.
		/// </summary>
		/// <param name="displaySource">Display that is affected.</param>
		public DisplayEventArgs(DisplaySource displaySource)
		{
			// Null is rejected so handlers can read DisplaySource without a check. The value is
			// fixed once the event args exist.
			if (displaySource == null)
			{
				throw new ArgumentNullException("display");
			}

			this.displaySource = displaySource;
		}

		/// <summary>
		/// Gets the display source that is addressed.
		/// </summary>
		public DisplaySource DisplaySource
		{
			get
			{
				return this.displaySource;
			}
		}
	}
}
