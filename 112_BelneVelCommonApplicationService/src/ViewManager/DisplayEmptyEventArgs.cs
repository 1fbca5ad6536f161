namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;

	/// <summary>
	/// Provides event data for the display empty events.
	/// </summary>
	public class DisplayEmptyEventArgs : EventArgs
	{
		private DisplaySource source;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayEmptyEventArgs"/> class.
		/// </summary>
		/// <param name="source">Display source that is empty.</param>
		public DisplayEmptyEventArgs(DisplaySource source)
		{
			// Null is rejected so handlers can use DisplaySource directly. There is no setter, so
			// it stays the display that became empty.
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			this.source = source;
		}

		/// <summary>
		/// Gets the display source that is empty.
		/// </summary>
		public DisplaySource DisplaySource
		{
			get
			{
				return this.source;
			}
		}
	}
}
