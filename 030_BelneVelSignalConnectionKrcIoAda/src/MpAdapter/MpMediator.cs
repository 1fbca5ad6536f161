using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
	/// <summary>
	/// Access to the soft-PLC environment of the active controller (component of the program's configuration, found
	/// as <see cref="IMpMediator"/>): the controller's PLC options, its PLC project kept in the controller's "MP"
	/// repository with the data stored on the controller, and the soft-PLC IDE (<see cref="IMpTool"/> of
	/// <see cref="MpServiceProvider"/>) that opens, compiles and saves that project. Operations that need the IDE throw
	/// <see cref="MpNotInstalledEception"/> when it is not installed.
	/// </summary>
	public class MpMediator : SyritiaComponent, IMpMediator
	{
		private const string ConnectionModeProperty = "ProConOs/ConnectionMode";

		private IDeviceControllerContext controllerContext;
		private IDeviceController observedController;
		private IMpProjectData project;
		private IDeviceController projectController;
		private IDeviceController openedController;

		/// <summary>
		/// The logger of the PLC adapter (the output window of the signal connection).
		/// </summary>
		public static IOutputWindow GetLogger()
		{
			return ApplicationHelper.GetLogger();
		}

		public event EventHandler DataProviderChanged;

		public event EventHandler ConnectionModeChange;

		public bool IsMultiprogInstalled
		{
			get { return this.Tool != null && this.Tool.IsInstalled; }
		}

		public bool HasProConOSMultiprogOption
		{
			get { return this.HasOption(ProConOSOptionType.ProjectOption) || this.HasOption(ProConOSOptionType.LtdOption); }
		}

		public bool HasProConOSCatalogOption
		{
			get { return this.HasOption(ProConOSOptionType.CatalogOption); }
		}

		public bool HasMultiprogProject
		{
			get { return this.IsMultiprogProjectInController(this.CurrentController); }
		}

		public bool IsMultiprogProjectOpened
		{
			get
			{
				var controller = this.CurrentController;
				return controller != null && controller == this.openedController && this.Tool != null && this.Tool.IsProjectLoaded;
			}
		}

		public bool IsMultiprogProjectCompiled
		{
			get
			{
				return this.IsMultiprogProjectOpened
					? this.Tool.CurrentProjectCompiled
					: ControllerMpDataAccess.GetIsCompiledFlagFromController(this.CurrentController);
			}
		}

		public bool IsMultiprogProjectSynchronized
		{
			get { return ControllerMpDataAccess.GetIsProjectSynchronizedFlagFromController(this.CurrentController); }
		}

		public bool IsMultiprogUsingFixedSegments
		{
			get
			{
				var data = this.Project;
				return data != null && data.Variables != null && data.Variables.AllVariables.Values.Any(v => v.IsFixed);
			}
		}

		public IDeviceController CurrentController
		{
			get
			{
				var context = this.ControllerContext;
				return context != null ? context.ActiveDeviceController : null;
			}
		}

		/// <summary>
		/// The project data of the active controller: of its catalog option, of the project opened in the IDE, or
		/// the data stored on the controller; null when the controller has neither a catalog option nor a project.
		/// </summary>
		public IMpProjectData Project
		{
			get
			{
				var controller = this.CurrentController;
				if (controller != this.projectController || this.project == null || (this.project is StoredProjectData && this.IsMultiprogProjectOpened))
				{
					this.SetProject(controller, this.CreateProject(controller));
				}

				return this.project;
			}
		}

		public IMpProjectSettings ProjectSettings
		{
			get { return this.GetServiceSafe<IMpProjectSettings>(); }
		}

		private IMpTool Tool
		{
			get { return this.GetServiceSafe<IMpTool>(); }
		}

		private IObjectStore ObjectStore
		{
			get { return this.GetServiceSafe<IObjectStore>(); }
		}

		private MpRepositoryHandler Repository
		{
			get { return new MpRepositoryHandler(this.ObjectStore); }
		}

		private IDeviceControllerContext ControllerContext
		{
			get
			{
				if (this.controllerContext == null)
				{
					var uiFramework = this.GetServiceSafe<IUIFramework2>();
					if (uiFramework == null)
					{
						return null;
					}

					this.controllerContext = DeviceControllerContext.GetContext(uiFramework);
					this.controllerContext.ActiveDeviceControllerChanged += this.ActiveDeviceControllerChanged;
					this.observedController = this.controllerContext.ActiveDeviceController;
				}

				return this.controllerContext;
			}
		}

		public bool IsMultiprogProjectInController(IDeviceController controller)
		{
			return controller != null && this.Repository.ContainsProject(controller);
		}

		/// <summary>
		/// Imports a packed PLC project (project, firmware and user libraries) into the controller: the IDE opens it,
		/// the project and its libraries are kept in the controller's repository and its data stored on the controller.
		/// </summary>
		public void ImportProject(string fileName, IDeviceController deviceController, string plcOptionIdentifier)
		{
			if (deviceController == null)
			{
				throw new ArgumentNullException("deviceController");
			}

			var repository = this.Repository;
			string projectPath;
			IList<string> libraries;
			string tempDirectory = repository.ExtractPackedProjectToTempFolder(fileName, out projectPath, out libraries);
			try
			{
				if (projectPath == null)
				{
					throw new InvalidDataException(fileName);
				}

				this.EnsureInstalled();
				this.CloseProject();
				this.Tool.OpenProject(projectPath);
				this.openedController = deviceController;
				this.AddPlcOption(deviceController, plcOptionIdentifier);
				repository.SaveProjectInRepository(deviceController, projectPath);
				repository.SaveLibrariesInRepository(deviceController, libraries);
				var data = new MpProjectData(this.Tool, this.CommonResourceService);
				data.Refresh();
				ControllerMpDataAccess.SaveDataInDeviceController(this.ObjectStore, deviceController, data, this.Tool.CurrentProjectCompiled, true);
				this.SetProject(deviceController, data);
			}
			finally
			{
				repository.SafeDirectoryDelete(tempDirectory);
			}
		}

		/// <summary>
		/// Writes the controller's PLC project with its libraries as a packed project (the form <see cref="ImportProject"/>
		/// reads) named after the project into the export directory.
		/// </summary>
		public void ExportProject(string exportDirectory, IDeviceController deviceController)
		{
			var repository = this.Repository;
			string tempDirectory = repository.GetProjectTempDirectory(deviceController);
			try
			{
				string projectPath = repository.ExtractProjectFromRepository(deviceController, tempDirectory);
				if (projectPath == null)
				{
					throw new InvalidOperationException(this.CommonResourceService.GetString("MPAdapter.MultiprogProject.NoProjectInController"));
				}

				string projectName = Path.GetFileNameWithoutExtension(projectPath);
				string packedProject = Path.Combine(tempDirectory, projectName + ".zwp");
				using (var zip = new ZipFile(packedProject))
				{
					zip.AddFile(projectPath);
					zip.AddDirectory(Path.Combine(tempDirectory, projectName), projectName);
					zip.Save();
				}

				Directory.CreateDirectory(exportDirectory);
				using (var zip = new ZipFile(Path.Combine(exportDirectory, projectName + ".zip")))
				{
					zip.AddFile(packedProject);
					foreach (string library in this.PackedLibraries(deviceController, tempDirectory))
					{
						zip.AddFile(library);
					}

					zip.Save();
				}
			}
			finally
			{
				repository.SafeDirectoryDelete(tempDirectory);
			}
		}

		/// <summary>
		/// Exports the variables and segments stored on the controller with the project's boot file as option of a catalog.
		/// </summary>
		public void ExportAsCatalog(string exportFile, string optionsName, IDeviceController deviceController)
		{
			var data = ControllerMpDataAccess.LoadDataFromDeviceController(deviceController);
			var problems = MultiprogValidator.GetPlausibilityProblems(data);
			if (problems.AnyProblems)
			{
				throw new MultiprogExportFailedException(optionsName, problems);
			}

			byte[] bootFile = this.Repository.GetBootFileFromRepository(deviceController);
			if (bootFile == null)
			{
				throw new InvalidOperationException(MpConstants.BootfileNameInCatalog);
			}

			var catalogStore = this.GetService<IObjectStoreManager>().Create();
			new MpCatalogExporter(exportFile, catalogStore).Export(data.Variables, bootFile, optionsName);
		}

		public bool CatalogFileContainsOption(string filePath, string optionsName)
		{
			return MpCatalogExporter.FileContainsOption(filePath, optionsName, this.GetService<IObjectStoreManager>().Create().Solution);
		}

		public bool CanOpenCatalogFile(string filePath)
		{
			return MpCatalogExporter.CanOpenCatalog(filePath, this.GetService<IObjectStoreManager>().Create().Solution);
		}

		/// <summary>
		/// Sets the project's I/O segments and variable addresses, compiles it (a full rebuild when the controller
		/// asks for one), saves it in the controller's repository and stores its data on the controller.
		/// </summary>
		public void Recompile(IList<IMpIOConfiguration> inputIOConfigs, IList<IMpIOConfiguration> outputIOConfigs, IDictionary<string, string> variablesAddresses, IList<string> pddFlaggedVariables)
		{
			var controller = this.OpenCurrentProject();
			var tool = this.Tool;
			tool.SetIOConfiguration(inputIOConfigs, outputIOConfigs, variablesAddresses, pddFlaggedVariables);
			var data = this.Project as MpProjectData;
			if (data != null)
			{
				data.SetVariablesAddresses(variablesAddresses);
			}

			if (ControllerMpDataAccess.GetFullRebuildRequiredFlagFromController(controller))
			{
				tool.Rebuild();
			}
			else
			{
				tool.Make();
			}

			if (!tool.CurrentProjectCompiled)
			{
				throw tool.LastCompileException ?? new MpCompilationFailedException();
			}

			this.SaveOpenedProject(controller, true);
		}

		public void SetControllerDebugAddress(string address)
		{
			var controller = this.OpenCurrentProject();
			if (this.Tool.GetCommunicationParameter() != address)
			{
				this.Tool.SetCommunicationParameter(address);
				this.SaveOpenedProject(controller, this.Tool.CurrentProjectCompiled);
			}
		}

		/// <summary>
		/// The boot file of the controller's compiled project: of the opened project's folder, else of the repository.
		/// </summary>
		public byte[] GetBootFile()
		{
			if (this.IsMultiprogProjectOpened)
			{
				string folder = Path.Combine(Path.GetDirectoryName(this.Tool.CurrentProjectPath), Path.GetFileNameWithoutExtension(this.Tool.CurrentProjectPath));
				string bootFile = Directory.Exists(folder) ? Directory.GetFiles(folder, MpConstants.BootfileNameInCatalog, SearchOption.AllDirectories).FirstOrDefault() : null;
				if (bootFile != null)
				{
					return File.ReadAllBytes(bootFile);
				}
			}

			return this.Repository.GetBootFileFromRepository(this.CurrentController);
		}

		/// <summary>
		/// Stores the connection mode on the active controller (read back by <see cref="MpProjectSettings"/>); a
		/// controller without PLC project or catalog option keeps its mode.
		/// </summary>
		public void ActivateConnectionMode(MpConnectionMode connectionMode)
		{
			var controller = this.CurrentController;
			if (controller == null || (!this.HasMultiprogProject && !this.HasProConOSCatalogOption))
			{
				return;
			}

			var settings = this.ProjectSettings;
			if (settings != null && settings.ConnectionMode == connectionMode)
			{
				return;
			}

			using (var transaction = new OsTrans(controller, "ActivateConnectionMode"))
			{
				controller.PropertiesRoot.SetValue(ConnectionModeProperty, connectionMode);
				transaction.EndUpdate();
			}

			this.ConnectionModeChange?.Invoke(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.controllerContext != null)
			{
				this.controllerContext.ActiveDeviceControllerChanged -= this.ActiveDeviceControllerChanged;
			}

			this.SetProject(null, null);
			base.Dispose(disposing);
		}

		private IMpProjectData CreateProject(IDeviceController controller)
		{
			if (controller == null)
			{
				return null;
			}

			bool inController = this.IsMultiprogProjectInController(controller);
			var option = controller.GetProConOSOptions().FirstOrDefault(o => o.GetProConOSOptionType() == ProConOSOptionType.CatalogOption);
			if (option != null && !inController)
			{
				return new CatalogProjectData(option, this.CommonResourceService);
			}

			if (this.IsMultiprogProjectOpened)
			{
				var data = new MpProjectData(this.Tool, this.CommonResourceService);
				data.Refresh();
				return data;
			}

			return inController ? ControllerMpDataAccess.LoadDataFromDeviceController(controller) : null;
		}

		private void SetProject(IDeviceController controller, IMpProjectData data)
		{
			var old = this.project;
			this.projectController = controller;
			this.project = data;
			if (old != data)
			{
				(old as IDisposable)?.Dispose();
				this.DataProviderChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void ActiveDeviceControllerChanged(object sender, EventArgs e)
		{
			var controller = this.controllerContext.ActiveDeviceController;
			if (controller != this.observedController)
			{
				this.observedController = controller;
				this.SetProject(controller, this.CreateProject(controller));
			}
		}

		private bool HasOption(ProConOSOptionType type)
		{
			var controller = this.CurrentController;
			return controller != null && controller.GetProConOSOptions().Any(o => (o.GetProConOSOptionType() & type) == type);
		}

		/// <summary>
		/// Gives the controller the PLC option of the identifier from the project's catalogs unless it has it.
		/// </summary>
		private void AddPlcOption(IDeviceController controller, string plcOptionIdentifier)
		{
			if (controller.Options.Any(o => string.Equals(o.Identifier, plcOptionIdentifier, StringComparison.OrdinalIgnoreCase)))
			{
				return;
			}

			var option = this.ObjectStore.Solution.WorkingCatalog.OfType<IOptionDescription>()
				.FirstOrDefault(o => string.Equals(o.Identifier, plcOptionIdentifier, StringComparison.OrdinalIgnoreCase));
			if (option == null)
			{
				throw new InvalidOperationException(string.Format("No catalog of the project holds the PLC option {0}.", plcOptionIdentifier));
			}

			using (var transaction = new OsTrans(controller, "AddPlcOption"))
			{
				controller.Options.Add(option);
				transaction.EndUpdate();
			}
		}

		/// <summary>
		/// The libraries kept in the controller's repository (packed by <see cref="Libraries.MpLibrary.Pack"/>) copied
		/// into the folder as the packed project holds them: a firmware library (.fwl at its root) as .zfw, a user
		/// library as .zwl.
		/// </summary>
		private IEnumerable<string> PackedLibraries(IDeviceController controller, string folder)
		{
			var root = (IArchiveFolder)this.ObjectStore;
			string path = ExternalFilesUtilities.GetRootPath(controller) + "\\" + MpRepositoryHandler.RepositoryName;
			if (!root.FolderExists(path))
			{
				yield break;
			}

			foreach (IArchiveFile file in root.GetFolder(path).GetFiles("*.zip"))
			{
				string copy = Path.Combine(folder, file.Name);
				file.Copy(new FileInfo(copy), false, true);
				bool firmware;
				using (var zip = new ZipFile(copy))
				{
					firmware = zip.Entries.Any(e => e.FileName.IndexOf('/') < 0 && e.FileName.EndsWith(".fwl", StringComparison.OrdinalIgnoreCase));
				}

				string packed = Path.ChangeExtension(copy, firmware ? ".zfw" : ".zwl");
				File.Move(copy, packed);
				yield return packed;
			}
		}

		private void EnsureInstalled()
		{
			if (!this.IsMultiprogInstalled)
			{
				throw MpNotInstalledEception.Create(this.CommonResourceService);
			}
		}

		/// <summary>
		/// Opens the active controller's project from its repository in the IDE unless it is open already.
		/// </summary>
		private IDeviceController OpenCurrentProject()
		{
			this.EnsureInstalled();
			var controller = this.CurrentController;
			if (!this.IsMultiprogProjectInController(controller))
			{
				throw new InvalidOperationException(this.CommonResourceService.GetString("MPAdapter.MultiprogProject.NoProjectInController"));
			}

			if (!this.IsMultiprogProjectOpened)
			{
				this.CloseProject();
				string projectPath = this.Repository.ExtractProjectFromRepository(controller);
				this.Tool.OpenProject(projectPath);
				this.openedController = controller;
				this.SetProject(controller, this.CreateProject(controller));
			}

			return controller;
		}

		private void SaveOpenedProject(IDeviceController controller, bool compiled)
		{
			this.Tool.SaveProject();
			var repository = this.Repository;
			repository.SaveProjectInRepository(controller, this.Tool.CurrentProjectPath);
			ControllerMpDataAccess.SaveDataInDeviceController(this.ObjectStore, controller, this.Project, compiled, false);
		}

		private void CloseProject()
		{
			if (this.Tool.IsProjectLoaded)
			{
				this.Tool.CloseProject();
			}

			this.openedController = null;
		}
	}
}
