namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;
	using BelneVel.Common.ViewModel;

	/// <summary>
	/// Provides event data for the ViewConnectionChanged event.
	/// </summary>
	public class ViewConnectionChangedEventArgs : EventArgs
	{
		private string viewSystemName;
		private IView view;
		private DisplaySource source;

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewConnectionChangedEventArgs"/> class.
		/// </summary>
		/// <param name="viewSystemName">System name of the view that provided the display.</param>
		/// <param name="view">View that provided the display.</param>
		/// <param name="source">Display source that has changed.</param>
		public ViewConnectionChangedEventArgs(string viewSystemName, IView view, DisplaySource source)
		{
			// An empty system name counts as missing and is reported as ArgumentNullException,
			// like a null view or source below.
			if (string.IsNullOrEmpty(viewSystemName))
			{
				throw new ArgumentNullException("viewSystemName");
			}

			if (view == null)
			{
				throw new ArgumentNullException("view");
			}

			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// All three are required and have no setters, so handlers can rely on each being
			// present and unchanged.
			this.viewSystemName = viewSystemName;
			this.view = view;
			this.source = source;
		}

		/// <summary>
		/// Gets the SystemName of the view that provides the display.
		/// </summary>
		public string ViewSystemName
		{
			get
			{
				return this.viewSystemName;
			}
		}

		/// <summary>
		/// Gets the View that provides the display.
		/// </summary>
		public IView View
		{
			get
			{
				return this.view;
			}
		}

		/// <summary>
		/// Gets the display source that is addressed.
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
