using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanviTix.WoVIntegration.Properties;
using BelneVel.DeploymentPackage.OptionPackage;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.HelpIntegration
{
	/// <summary>
	/// Action to open the help for option packages
	/// </summary>
	[Export(typeof(IActionItem))]
	public class OpenOptionPackagesHelp : ActionItem, IGalleryMenuToolCommand, IRibbonToolCommand
	{
		/// <summary>
		/// Path to icon with image of document
		/// </summary>
		private const string OptionPackagesHelpIconPath = "Help/rHelpOptionPackages";

		/// <summary>
		/// Gets or sets the <see cref="GalleryGroup" />
		/// </summary>
		/// <remarks>
		/// Groups for horizontal galleries, or columns for vertical galleries
		/// </remarks>
		public ObservableCollection<GalleryGroup> GroupItems { get; set; } = new ObservableCollection<GalleryGroup>();

		/// <summary>
		/// Gets or sets the <see cref="GalleryItemEx" />
		/// </summary>
		/// <remarks>
		/// Items that are shown in the gallery
		/// </remarks>
		public ObservableCollection<GalleryItemEx> GalleryItems { get; set; } = new ObservableCollection<GalleryItemEx>();

		/// <summary>
		///     Gets or sets the minimum number of columns presented in the galleries drop down List.
		///     If the gallery is shown horizontal these are the min. number of rows.
		/// </summary>
		/// <remarks>
		///     Set to 4 by default
		/// </remarks>
		/// <value>
		///     The minimum number of drop down columns or rows depending on the gallery orientation
		/// </value>
		public int MinDropDownColumns { get; set; } = 4;

		/// <summary>
		///     Gets or sets the maximum number of columns presented in the galleries drop down List.
		///     If the gallery is shown horizontal these are the max. number of rows.
		/// </summary>
		/// <remarks>
		///     Set to 8 by default
		/// </remarks>
		/// <value>
		///     The maximum number of drop down columns or rows depending on the gallery orientation
		/// </value>
		public int MaxDropDownColumns { get; set; } = 8;

		/// <summary>
		///     Gets or sets the minimum number of columns presented in the tool tip preview.
		///     If the gallery is shown horizontal these are the min. number of rows.
		/// </summary>
		/// <remarks>
		///     Use this property to ensure that icons of commands are not loaded which are never used.
		///     Set to 4 by default
		/// </remarks>
		/// <value>
		///     The minimum number of preview columns or rows depending on the gallery orientation
		/// </value>
		public int MinPreviewColumns { get; set; } = 4;

		/// <summary>
		///     Gets or sets the maximum number of columns presented in the tool tip preview.
		///     If the gallery is shown horizontal these are the max. number of columns.
		/// </summary>
		/// <remarks>
		///     Use this property to ensure that icons of commands are not loaded which are never used.
		///     Set to 4 by default
		/// </remarks>
		/// <value>
		///     The maximum number of preview columns or rows depending on the gallery orientation
		/// </value>
		public int MaxPreviewColumns { get; set; } = 4;

		/// <summary>
		///     Gets or sets the preferred number of columns presented in the gallery drop down.
		///     this number is overridden if it not possible to use the preferred columns because of the
		///     <see cref="MinDropDownColumns" /> or <see cref="MaxDropDownColumns" /> setting.
		///     The value has to be between the min and max columns settings
		/// </summary>
		public int PreferredDropDownColumns { get; set; } = 10;

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenOptionPackagesHelp" /> class.
		/// </summary>
		[ImportingConstructor]
		public OpenOptionPackagesHelp() : base(
			id: "ShowHelpForKop.Id",
			content: Resources.OptionPackages,
			image: OptionPackagesHelpIconPath,
			clickAction: null,
			uiVariant: "GalleryMenuTool",
			isEnabled: true,
			isInitiallyVisible: true)
		{
			// The gallery is built on the first canExecute query; that delegate then replaces
			// itself with a cheap check.
			this.canExecute = () =>
			{
				this.InitializeCommands();
				this.canExecute = () => this.GalleryItems.Any();
				if (!this.GalleryItems.Any())
				{
					this.ToolTipContent = "No option packages installed";
				}

				return this.GalleryItems.Any();
			};

			this.ToolTipVisibility = Visibility.Visible;
			this.ToolTipHeader = Resources.OptionPackagesHelp;
			this.ToolTipContent = Resources.OptionPackagesHelpToolTipContent;
		}

		/// <summary>
		///     Gets or sets the should display gallery preview.
		/// </summary>
		public bool ShouldDisplayGalleryPreview { get; set; }

		/// <summary>
		/// Gets the display name of the option package
		/// </summary>
		/// <param name="landaliaOptionPackage">option package</param>
		/// <returns>Name</returns>
		private static string GetDisplayName(LandaliaOptionPackage landaliaOptionPackage)
		{
			// Removes "LANDALIA.Sim" before "LANDALIA."; e.g. "LANDALIA.Sim Weld" becomes "Weld".
			return landaliaOptionPackage
				.DisplayName.Replace("LANDALIA.Sim", string.Empty)
				.Replace("LANDALIA.", string.Empty)
				.Trim();
		}

		/// <summary>
		/// Initializes commands to open the help of the option packages
		/// </summary>
		private void InitializeCommands()
		{
			// Guards against filling the gallery twice; with no packages the group is added again
			// on each call.
			if (this.GalleryItems.Any())
			{
				return;
			}

			var galleryGroup = new GalleryGroup
			{
				Title = Resources.OptionPackagesHelp, ItemsKeys = new List<string>(5),
			};

			GroupItems.Add(galleryGroup);

			// Packages are sorted by display name, so the gallery order is alphabetical.
			foreach (var landaliaOptionPackage in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.Global).ToList().OrderBy(GetDisplayName))
			{
				var optionPackagePath = Path.GetDirectoryName(landaliaOptionPackage.Path);
				if (string.IsNullOrWhiteSpace(optionPackagePath))
				{
					continue;
				}

				var optionPackageHelpPath = Path.Combine(optionPackagePath, "Help");
				// Packages without a Help folder, or with an empty one, are skipped.
				if (!Directory.Exists(optionPackageHelpPath) || !Directory.EnumerateFileSystemEntries(optionPackageHelpPath).Any())
				{
					continue;
				}

				var optionPackageDisplayName = GetDisplayName(landaliaOptionPackage);
				// The command id comes from the display name, so two packages with the same name
				// share one command.
				var kopHelpCommandId = optionPackageDisplayName + ".ShowHelp.Id";

				// Option package help
				var kopHelpAction = this.CommandRegistry
					.Actions.FirstOrDefault(a => a.Id == kopHelpCommandId) as OpenHelpActionItem;

				// did not find user interface command, so create it
				if (kopHelpAction == null)
				{
					// An existing registered action is reused, so a help command is registered
					// only once.
					kopHelpAction = new OpenHelpActionItem(
						id: kopHelpCommandId,
						content: optionPackageDisplayName,
						image: OptionPackagesHelpIconPath,
						helpDirectoryPath: optionPackageHelpPath,
						uiVariant: "ButtonTool")
					{
						ToolTipVisibility = Visibility.Visible,
						ToolTipHeader = optionPackageDisplayName,
						ToolTipContent = string.Format(Resources.OpenKopHelpToolTipContent, optionPackageDisplayName),
					};

					this.CommandRegistry.RegisterActionItem(kopHelpAction);
				}

				// Register gallery item to be used in tool box
				var kopHelp = new GalleryItemEx
				{
					Tag = OptionPackagesHelpIconPath,
					Command = kopHelpAction,
					Key = kopHelpCommandId,
					IsEnabled = true,
					Text = kopHelpAction.Content,
					ToolTipText = kopHelpAction.ToolTipContent,
					ToolTipImage = OptionPackagesHelpIconPath,
				};
				
				this.GalleryItems.Add(kopHelp);
				galleryGroup.ItemsKeys.Add(kopHelpCommandId);
			}
		}
	}
}
