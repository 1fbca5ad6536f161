namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using System;

	/// <summary>
	/// Options for opening a view.
	/// </summary>
	[Flags]
	internal enum OpenOptions
	{
		None = 0,

		/// <summary>Select the display of the opened view.</summary>
		SelectDisplay = 1,
	}
}
