namespace BelneVel.Common.ApplicationServices.ViewManager
{
	/// <summary>
	/// Names a display: its ID and the view providing it (none for the main display provider).
	/// </summary>
	public class DisplaySource
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DisplaySource"/> class.
		/// </summary>
		/// <param name="displayID">ID of the display.</param>
		/// <param name="providerViewName">System name of the view providing the display; null or empty for the main display provider.</param>
		public DisplaySource(string displayID, string providerViewName)
		{
			this.DisplayID = displayID;
			this.ProviderViewName = providerViewName;
		}

		public string DisplayID { get; private set; }

		public string ProviderViewName { get; private set; }

		public bool IsOnMainDisplayProvider
		{
			get { return string.IsNullOrEmpty(this.ProviderViewName); }
		}

		/// <summary>
		/// Gets a name unique over all providers: "Provider.Display", or the display ID alone on the main provider.
		/// </summary>
		public string FullName
		{
			get { return this.IsOnMainDisplayProvider ? this.DisplayID : this.ProviderViewName + "." + this.DisplayID; }
		}
	}
}
