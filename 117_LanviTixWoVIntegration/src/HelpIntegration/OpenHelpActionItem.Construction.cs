namespace LanviTix.WoVIntegration.HelpIntegration
{
	/// <summary>
	/// The construction half of <see cref="OpenHelpActionItem"/>: the action's command data and
	/// the help directory it opens.
	/// </summary>
	public partial class OpenHelpActionItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OpenHelpActionItem" /> class.
		/// </summary>
		/// <param name="id">The command id.</param>
		/// <param name="content">The caption.</param>
		/// <param name="image">The icon.</param>
		/// <param name="helpDirectoryPath">The help directory (with one folder per language) the action opens.</param>
		/// <param name="uiVariant">The kind of control the host shows the command as.</param>
		public OpenHelpActionItem(string id, string content, string image, string helpDirectoryPath, string uiVariant)
			: base(id, content, image, clickAction: null, uiVariant: uiVariant)
		{
			this.HelpDirectoryPath = helpDirectoryPath;
		}
	}
}
