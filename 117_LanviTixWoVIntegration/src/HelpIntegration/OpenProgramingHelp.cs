using System.ComponentModel.Composition;
using System.IO;
using TelveVo.Create3D;

namespace LanviTix.WoVIntegration.HelpIntegration
{
	/// <summary>
	/// An action item that opens the LANDALIA Sim help on the programming page
	/// </summary>
	/// <seealso cref="OpenHelpActionItem" />
	/// <remarks>
	/// See HelpTreeViewModel for the initialization of the main help directories
	/// </remarks>
	[Export(typeof(TelveVo.UX.Shared.IActionItem))]
	public class OpenProgramingHelp : OpenHelpActionItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OpenProgramingHelp" /> class.
		/// </summary>
		public OpenProgramingHelp() : base(
			id: "OpenProgramingHelp.Id",
			content: Properties.Resources.OpenProgramingHelpCaption,
			image: "Help/rHelpPrograming",
			helpDirectoryPath: Path.Combine(PathUtility.BaseDirectory, "LANDALIA", "Help"),
			uiVariant: "BigButtonTool")
		{
			this.ToolTipVisibility = System.Windows.Visibility.Visible;
			this.ToolTipHeader = Properties.Resources.OpenProgramingHelpCaption;
			this.ToolTipContent = Properties.Resources.OpenProgramingHelpToolTipContent;
		}
	}
}
