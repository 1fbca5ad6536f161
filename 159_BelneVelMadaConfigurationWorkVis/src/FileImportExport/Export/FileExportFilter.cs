namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport.Export
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading;

	using Syritia.Components;

	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.Extensions;
	using BelneVel.MadaConfiguration.FileImportExport;

	/// <summary>
	/// Exports files.
	/// </summary>
	public class FileExportFilter : FileFilter
	{
		readonly ControllerSelectionPage controllerSelectionPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileExportFilter"/> class.
		/// </summary>
		/// <param name="fileImportExportLogic">The file import export logic.</param>
		/// <param name="controllers">The available controllers.</param>
		public FileExportFilter(IFileImportExportLogic fileImportExportLogic, ICommonResourceService2 resourceService, IList<IDeviceController> controllers)
			: base(fileImportExportLogic, controllers)
		{
			this.controllerSelectionPage = new ControllerSelectionPage(controllers, PageMode.Export, resourceService);
			this.AddPage(PageType.ControllerSelectionPage, this.controllerSelectionPage);
			this.AddPage(PageType.SuccessPage, new SuccessPage(Properties.Resources.ExportSuccessfulTitle));
		}

		/// <summary>
		/// Gets a value indicating whether [can do next]. This is true on the wizard selection page only.
		/// </summary>
		/// <value>
		/// <c>true</c> if [can do next]; otherwise, <c>false</c>.
		/// </value>
		public override bool CanDoNext
		{
			get
			{
				return this.CurrentPageType == PageType.WizardSelectionPage;
			}
		}

		/// <summary>
		/// Gets the name of the format.
		/// </summary>
		/// <value>
		/// A displayable name of the format.
		/// </value>
		public override string FormatName
		{
			get
			{
				return "FileExport";
			}
		}

		protected override void FinishOverride()
		{
			this.ExportFiles();
		}

		/// <summary>
		/// Exports the files.
		/// </summary>
		void ExportFiles()
		{
			// find external root folders; they are removed from the target directory before the export
			var rootFolderNames = this.ImportExportLogic.GetRootFolders(this.controllerSelectionPage.SelectedController).Select(f => f.Name).ToList();

			var exportDirectory = this.PrepareDirectory(this.controllerSelectionPage.SelectedDirectory, rootFolderNames);
			this.ImportExportLogic.Export(this.controllerSelectionPage.SelectedController, exportDirectory, this.controllerSelectionPage.ExportRCSData);

			// Other files already in the target folder are kept, so they are included in this
			// count.
			int filesCount = this.GetFilesCount(exportDirectory);
			this.SetPage(PageType.SuccessPage);
			this.SetSuccessMessage(string.Format(Properties.Resources.ExportSuccessful, filesCount));

			if (this.controllerSelectionPage != null)
			{
				this.controllerSelectionPage.SaveLastPath();
			}
		}

		/// <summary>
		/// Prepares the directory for export.
		/// </summary>
		/// <param name="exportDirectory">The target directory.</param>
		/// <param name="rootFolderNames">A list of external root folder's names that are to be removed from the target directory.</param>
		/// <returns>A <see cref="DirectoryInfo" /> referring to the target directory.</returns>
		DirectoryInfo PrepareDirectory(string exportDirectory, IList<string> rootFolderNames)
		{
			var directory = new DirectoryInfo(exportDirectory);
			// DirectoryInfo caches its state, so it is refreshed before Exists is read and again
			// after Create.
			directory.Refresh();
			if (!directory.Exists)
			{
				directory.Create();
			}

			directory.Refresh();

			if (rootFolderNames != null)
			{
				foreach (string externalRootFolder in rootFolderNames)
				{
					var folder = new DirectoryInfo(Path.Combine(exportDirectory, externalRootFolder));
					this.CleanDirectory(folder);
				}
			}

			return directory;
		}

		/// <summary>
		/// Deletes the folder with everything in it. Makes four attempts, waiting 100, 200 and 200
		/// ms between them. A failure on the last attempt propagates to Finish, which wraps it in a
		/// LocalizableException.
		/// </summary>
		void CleanDirectory(DirectoryInfo directory)
		{
			try
			{
				if (directory.Exists)
				{
					directory.Delete(true);
				}
			}
			catch
			{
				try
				{
					System.Threading.Thread.Sleep(100);
					directory.Refresh();
					if (directory.Exists)
					{
						directory.Delete(true);
					}
				}
				catch (Exception)
				{
					try
					{
						System.Threading.Thread.Sleep(200);
						directory.Refresh();
						if (directory.Exists)
						{
							directory.Delete(true);
						}
					}
					catch
					{
						System.Threading.Thread.Sleep(200);
						directory.Refresh();
						if (directory.Exists)
						{
							directory.Delete(true);
						}
					}
				}
			}
		}
	}
}
