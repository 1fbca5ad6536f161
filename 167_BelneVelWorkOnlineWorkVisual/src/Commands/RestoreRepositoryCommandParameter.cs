namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	/// <summary>
	/// Options for restoring a repository: whether to ask for confirmation and whether to hide
	/// progress.
	/// </summary>
	public class RestoreRepositoryCommandParameter
	{
		public RestoreRepositoryCommandParameter(bool withConfirmation, bool silentProgress)
		{
			this.WithConfirmation = withConfirmation;
			this.SilentProgress = silentProgress;
		}

		/// <summary>
		/// If true then repository restore will be made sillently no progress bar will be shown 
		/// </summary>
		public bool SilentProgress { get; private set; }

		/// <summary>
		/// If true then repository restore will be performed with asking user for confirmation before overwriting repository changeset
		/// </summary>
		public bool WithConfirmation { get; private set; }

		/// <summary>
		/// Indicates the title in progress bar.
		/// </summary>
		public string ProgressTitle { get; set; }
	}
}
