/*
 * Import flavour of the file filter: it registers an import-mode controller selection page and a
 * success page, and Finish reads files from the chosen directory into the chosen controller. After
 * the import it runs the back-to-model step, counts the files in the source directory for the
 * success message, shows the success page and saves the last used path. An exception from the
 * import or back-to-model step leaves the path unsaved and reaches FileFilter.Finish, which wraps
 * it.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport.Import
{
	using System.Collections.Generic;
	using System.IO;

	using Syritia.Components;

	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.Extensions;
	using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
	using BelneVel.MadaConfiguration.FileImportExport;
	using BelneVel.MadaConfiguration.Interfaces;

	/// <summary>
	/// Imports files
	/// </summary>
	internal class FileImportFilter : FileFilter
	{
		readonly ControllerSelectionPage controllerSelectionPage;

		public IMadaServicesFactory MadaServicesFactory { get; private set; }

		public IToolBaseManagement ToolBaseManagement { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FileImportFilter"/> class.
		/// </summary>
		/// <param name="fileImportExportLogic">The file import export logic.</param>
		public FileImportFilter(IFileImportExportLogic fileImportExportLogic, IMadaServicesFactory madaServicesFactory,
			IToolBaseManagement toolBaseManagement, ICommonResourceService2 resourceService, List<IDeviceController> controllers) : base(fileImportExportLogic, controllers)
		{
			this.MadaServicesFactory = madaServicesFactory;
			this.ToolBaseManagement = toolBaseManagement;

			this.controllerSelectionPage = new ControllerSelectionPage(controllers, PageMode.Import, resourceService);
			this.AddPage(PageType.ControllerSelectionPage, this.controllerSelectionPage);
			this.AddPage(PageType.SuccessPage, new SuccessPage(Properties.Resources.ImportSuccessfulTitle));
		}

		/// <summary>
		/// Gets the name of the format.
		/// </summary>
		/// <value>
		/// The name of the format.
		/// </value>
		public override string FormatName
		{
			get
			{
				return "FileImport";
			}
		}

		protected override void FinishOverride()
		{
			this.ImportFiles();
		}

		/// <summary>
		/// Each service is optional and skipped when null. With both present, the model step runs
		/// before the tool and base import.
		/// </summary>
		void BackToModel(IDeviceController deviceController)
		{
			if (this.MadaServicesFactory != null)
			{
				IMadaServices madaServices = this.MadaServicesFactory.GetMadaServices(deviceController);
				madaServices.BackToModel();
			}

			if (this.ToolBaseManagement != null)
			{
				this.ToolBaseManagement.ImportToolsBasesFromConfigFile(deviceController, true);
			}
		}

		/// <summary>
		/// Imports the files.
		/// </summary>
		void ImportFiles()
		{
			var importDirectory = new DirectoryInfo(this.controllerSelectionPage.SelectedDirectory);

			this.ImportExportLogic.Import(this.controllerSelectionPage.SelectedController, importDirectory, false);

			// RunBackToModel is always true, so this branch runs on every import.
			if (this.controllerSelectionPage.RunBackToModel)
			{
				this.BackToModel(this.controllerSelectionPage.SelectedController);
			}

			// The count covers every file under the source directory, including subdirectories.
			int filesCount = this.GetFilesCount(importDirectory);
			this.SetPage(PageType.SuccessPage);
			this.SetSuccessMessage(string.Format(Properties.Resources.ImportSuccessful, filesCount));

			if (this.controllerSelectionPage != null)
			{
				this.controllerSelectionPage.SaveLastPath();
			}
		}
	}
}
