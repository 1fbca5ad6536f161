using System.Collections.Generic;
using System.IO;
using System.Windows;

using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Misc.Interfaces;
using BelneVel.WorkVisualCommonUI;

using JetBrains.Annotations;

using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;


namespace BelneVel.RuntimeTools.CatalogsCommand
{
	/// <summary>
	/// Provides command that allows to export predefined files location as zip archive;
	/// </summary>
	public class ExportDefaultFilesCommand : Command
	{
		/// <summary>
		/// The domain check depends on this manager, yet the constructor does not null-check it, so
		/// a null value fails on first use of IsValidDomain.
		/// </summary>
		private readonly IActiveDirectoryManager activeDirectoryManager;
		private const string LandaliaControllers = "LandaliaControllers";
		private ICatalogService catalogService;
		/// <summary>
		/// The domain result is cached after the first query, so later domain changes are not seen.
		/// </summary>
		private bool? isValidDomain;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExportDefaultFilesCommand"/> class.
		/// </summary>
		/// <param name="component">The component this command belongs to.</param>
		/// <param name="activeDirectoryManager">Service to get information about current user domain.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="component"/> is null.</exception>
		public ExportDefaultFilesCommand(
			[NotNull] SyritiaComponent component, 
			[NotNull] IActiveDirectoryManager activeDirectoryManager)
		{
			if (component == null)
			{
				throw new System.ArgumentNullException("component");
			}
			this.activeDirectoryManager = activeDirectoryManager;
			Component = component;
			this.OriginalName = "RuntimeTools.ExportDefaultFiles";
		}

		/// <summary>
		/// Gets the <see cref="ICatalogService"/> used by this command.
		/// </summary>
		/// <value>
		/// The <see cref="ICatalogService"/> used by this command.
		/// </value>
		public ICatalogService CatalogService
		{
			get
			{
				return this.catalogService ?? (this.catalogService = Component.GetService<ICatalogService>());
			}
		}

		/// <summary>
		/// Gets the component this command belongs to.
		/// </summary>
		/// <value>
		/// The component.
		/// </value>
		public SyritiaComponent Component { get; private set; }

		private bool IsValidDomain
		{
			get
			{
				if (!isValidDomain.HasValue)
				{
					isValidDomain = activeDirectoryManager.IsValidDomain(activeDirectoryManager.GetUserDomainName(), activeDirectoryManager.GetDomainName());
				}
				return isValidDomain.Value;
			}
		}

		/// <summary>
		/// Determines whether associated <see cref="ExportDefaultFilesCommand" /> can be executed and how it must be displayed in a User Interface.
		/// The command is enabled only for a valid user domain and when the controller catalog is available.
		/// </summary>
		/// <param name="context">The executing context.</param>
		/// <param name="parameters">The optional additional parameters.</param>
		/// <returns>
		/// The corresponding command state.
		/// </returns>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (!IsValidDomain)
			{
				return CommandStates.Disabled;
			}

			// The command also needs the catalog to be present, not only the user domain to be
			// valid.
			if (!CatalogService.ContainsCatalog(LandaliaControllers))
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		/// <summary>
		/// Runs associated <see cref="ExportDefaultFilesCommand" /> after it has been checked for execution using the
		/// <see cref="Command.CanExecute" /> method or after that
		/// <see cref="Command.GetCommandState(object, object[])" /> has checked to see if the command is enabled.
		/// </summary>
		/// <param name="context">The executing context.</param>
		/// <param name="parameters">The optional additional parameters.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{

			// A catalog that is not an IDomainRoot is silently ignored.
			var catalog = this.CatalogService.GetCatalog(LandaliaControllers) as IDomainRoot;
			if (catalog == null)
			{
				return;
			}

			string defaultFileExportDirectory;
			using (var folderbrowser = new FolderBrowserDialog())
			{
				if (folderbrowser.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				defaultFileExportDirectory = folderbrowser.SelectedPath;
			}
			
			// Any export failure, such as a missing archive entry or an unwritable folder, is
			// shown to the user instead of propagating.
			try
			{
				SaveFiles(defaultFileExportDirectory, catalog);
			}
			catch (System.Exception ex)
			{
				LandaliaMessageBox.Show(ex.ToString(), "Error while exporting the files.", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private static void SaveFiles(string exportDirectory, IDomainRoot catalog)
		{
			var files = new List<string>();
			// These two fixed archive names are copied from the catalog's custom file archive
			// under the same names.
			files.Add("KRCDefaultFiles.zip");
			files.Add("VKRCDefaultFiles.zip");

			foreach (string fiel in files)
			{
				// An existing file with this name in the chosen folder is overwritten.
				using (var defaultFileStream = File.Create(Path.Combine(exportDirectory, fiel)))
				{
					StreamCopy.CopyStream(catalog.CustomFileArchive.GetFile(fiel).OpenRead(), defaultFileStream);
				}
			}
		}
	}
}
