/*
 * Downloads projects from a robot controller and opens or merges them. Each download first asks a
 * device-info facade for the project to fetch, then a deployment facade writes it to a .temp path
 * under the local app-data folder. The file is then renamed to the extension the facade returned,
 * and progress is reported in between. OpenTemplateProjectFromController opens the configured
 * template project as a solution. MergeCurrentWithActiveProject fetches the active project of the
 * local controller and hands it to the merge dialog command. Configured names override the
 * constants only when they are non-empty.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Atoms;
using Device = BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade;
using BelneVel.RuntimeTools.Annotations;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using BelneVel.RuntimeTools.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;
using System.IO;
using System.Linq;

namespace BelneVel.RuntimeTools.RobotExchange
{
	public class RobotExchangeTemplateService : IRobotExchangeTemplateService
	{
		private const string mergeStateChangedContextName = "BelneVel.MergeStateChanged";
		private readonly IAtomsServices atomsServices;
		private readonly ICatalogService catalogService;
		private readonly ISyritiaCommandManager commandManager;
		private readonly IContainer container;
		private readonly IFileSystemAccess fileSystemAccess;
		private readonly IProgress progressService;
		private readonly IUIFramework2 uiFramework;

		private IContext mergeStateContext;
		/// <summary>
		/// Filled once from configuration on first read of Targets and cached after that.
		/// </summary>
		private IList<string> targets;

		private readonly MessageLogger messageLogger = new MessageLogger("General", RobotExchangeConstants.RobotExchangeLogCategory);

		public RobotExchangeTemplateService([NotNull] IContainer container)
		{
			this.container = container;
			this.catalogService = container.Resolve<ICatalogService>();
			this.progressService = container.Resolve<IProgress>();
			this.CommandProvider = container.Resolve<ICommandProvider>();
			this.fileSystemAccess = container.Resolve<IFileSystemAccess>();
			this.commandManager = container.Resolve<ISyritiaCommandManager>();
			this.atomsServices = container.Resolve<IAtomsServices>();
			this.uiFramework = container.Resolve<IUIFramework2>();
			this.RobotExchangeConfiguration = container.Resolve<IRobotExchangeConfiguration>();
			this.FacadeFactory = container.Resolve<IFacadeFactory>();
		}

		/// <summary>
		/// Looked up from the UI framework on first access and reused afterwards.
		/// </summary>
		public IContext MergeStateContext => this.mergeStateContext ?? (this.mergeStateContext = this.uiFramework.GetContext(mergeStateChangedContextName));

		public IList<string> Targets
		{
			get
			{
				// Built only once, so targets added to the configuration later are not picked up.
				// Each entry holds the IpAddress of one configured target.
				if (this.targets == null)
				{
					this.targets = new List<string>();
					foreach (Target target in this.RobotExchangeConfiguration.Targets)
					{
						this.targets.Add(target.IpAddress);
					}
				}

				return this.targets;
			}
		}

		/// <summary>
		/// Steps run in this order: query full device info at the local controller's address,
		/// download that controller's active project, then pass a one-entry map from the local
		/// controller to the downloaded file to the merge dialog command.
		/// </summary>
		public void MergeCurrentWithActiveProject()
		{
			FullDeviceInfo deviceInfo = this.CreateDeviceInfoFromCurrentController();

			FileInfo activeProject = this.DownloadActiveProject(deviceInfo);

			Dictionary<Device.IDeviceController, FileInfo> sourceProjects = new Dictionary<Device.IDeviceController, FileInfo> { { this.atomsServices.LocalDeviceController, activeProject } };

			this.commandManager.GetCommandInfo("BelneVel.ProjectMergeDialog").Command.Execute(null, sourceProjects, MergeCommandParameters.RenameWarningText);
		}

		/// <summary>
		/// Downloads the template project and opens it as a solution. Any failure is logged to both
		/// the debug log and the message log, then rethrown to the caller.
		/// </summary>
		public void OpenTemplateProjectFromController([NotNull] FullDeviceInfo deviceInfo)
		{
			if (deviceInfo == null)
			{
				throw new ArgumentNullException(nameof(deviceInfo));
			}

			try
			{
				string projectFileName = this.DownloadTemplateProject(deviceInfo).FullName;

				this.CommandProvider.GetCommand<IOpenSolutionCommand>().Execute(projectFileName);
			}
			catch (Exception exception)
			{
				DebugLogger.WriteError(exception);
				this.messageLogger.AddError(exception.Message);
				throw;
			}
		}

		/// <summary>
		/// Falls back to the constant when the configured name is null or empty; the template name
		/// below follows the same rule.
		/// </summary>
		public string RobotExchangeProjectName
		{
			get
			{
				return !string.IsNullOrEmpty(this.RobotExchangeConfiguration.RobotExchangeProjectName)
						   ? this.RobotExchangeConfiguration.RobotExchangeProjectName
						   : RobotExchangeConstants.RobotExchangeProjectName;
			}
		}

		public string RobotExchangeProjectTemplateName
		{
			get
			{
				return !string.IsNullOrEmpty(this.RobotExchangeConfiguration.RobotExchangeProjectTemplateName)
						   ? this.RobotExchangeConfiguration.RobotExchangeProjectTemplateName
						   : RobotExchangeConstants.RobotExchangeProjectTemplateName;
			}
		}

		public ICommandProvider CommandProvider { get; private set; }

		/// <summary>
		/// Resolved from the container on every read and not cached here.
		/// </summary>
		public IDeploymentFacade DeploymentFacade => this.container.Resolve<IDeploymentFacade>();

		public IRobotExchangeConfiguration RobotExchangeConfiguration { get; private set; }

		public IFacadeFactory FacadeFactory { get; }

		internal ICatalogService CatalogService => this.catalogService;

		/// <summary>
		/// Picks the project whose name equals the template name. SingleOrDefault yields null when
		/// none matches and throws when more than one does. The file is saved under the exchange
		/// project name, not the template name, for example LocalUserAppDataPath\RobotChanged.temp
		/// with the default names.
		/// </summary>
		internal FileInfo DownloadTemplateProject([NotNull] DeviceInfo deviceInfo)
		{
			if (deviceInfo == null)
			{
				throw new ArgumentNullException(nameof(deviceInfo));
			}

			ProjectInfo projectInfo;

			using (IDeviceInfoFacade facade = this.FacadeFactory.CreateDeviceInfoFacade(deviceInfo))
			{
				projectInfo =
					facade.GetProjects()
					    .Projects.SingleOrDefault(x => x.Name == this.RobotExchangeProjectTemplateName);
			}

			string targetFileName = this.CreateProjectPath(this.RobotExchangeProjectName, RobotExchangeConstants.WorkVisualProjectTempExtension);

			return this.DownloadProject(deviceInfo, targetFileName, projectInfo);
		}

		/// <summary>
		/// Tries to open the file for read-write access through the file system abstraction; only
		/// an IOException counts as locked. A stream that opened is closed right away in the
		/// finally block.
		/// </summary>
		protected virtual bool IsFileLocked(string fileName)
		{
			Stream stream = null;
			try
			{
				stream = this.fileSystemAccess.OpenFile(fileName, FileAccess.ReadWrite);
			}
			catch (IOException)
			{ // The file is unavailable because it is: still being written to; or being processed by another thread; or does not exist(has already been processed).
				return true;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
			// file is not locked
			return false;
		}

		/// <summary>
		/// Forwards the facade's percentage to the progress service, which DownloadProject starts
		/// with a range of 100.
		/// </summary>
		protected void OnProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressService.Progress(e.ProgressPercentage);
		}

		/// <summary>
		/// Builds a DeviceInfo from only the local controller's base address and asks a short-lived
		/// facade for the full info.
		/// </summary>
		private FullDeviceInfo CreateDeviceInfoFromCurrentController()
		{
			IFacadeFactory factory = this.FacadeFactory;
			DeviceInfo deviceInfo = new DeviceInfo { BaseAddress = this.atomsServices.LocalDeviceController.BaseAddress };
			FullDeviceInfo fullDeviceInfo;

			using (IDeviceInfoFacade deviceInfoFacade = factory.CreateDeviceInfoFacade(deviceInfo))
			{
				fullDeviceInfo = deviceInfoFacade.GetDeviceInfo();
			}

			return fullDeviceInfo;
		}

		/// <summary>
		/// Example: ("RobotChanged", ".temp") gives LocalUserAppDataPath\RobotChanged.temp.
		/// </summary>
		private string CreateProjectPath(string fileName, string fileExtension)
		{
			return Path.Combine(ApplicationPaths.LocalUserAppDataPath, fileName + fileExtension);
		}

		/// <summary>
		/// Downloads whichever project the controller reports as active, saved under the
		/// controller's current project name with the .temp extension.
		/// </summary>
		private FileInfo DownloadActiveProject([NotNull] FullDeviceInfo deviceInfo)
		{
			ProjectInfo projectInfo;

			using (IDeviceInfoFacade facade = this.FacadeFactory.CreateDeviceInfoFacade(deviceInfo))
			{
				projectInfo = facade.GetProjects().ActiveProject;
			}

			string targetFileName = this.CreateProjectPath(deviceInfo.CurrentProjectName, RobotExchangeConstants.WorkVisualProjectTempExtension);

			return this.DownloadProject(deviceInfo, targetFileName, projectInfo);
		}

		/// <summary>
		/// Returns the path of the final project file. The progress bar is always completed and
		/// ended, even when the download throws.
		/// </summary>
		private FileInfo DownloadProject(DeviceInfo deviceInfo, string targetFileName, ProjectInfo projectInfo)
		{
			try
			{
				this.progressService.Begin(RuntimeToolsResources.RobotExchange_ProjectLoading, 100);

				using (IDeploymentFacade facade = this.FacadeFactory.CreateDeploymentFacade(deviceInfo))
				{
					facade.ProgressChanged += this.OnProgressChanged;
					string newFile = facade.DownloadProject(targetFileName, projectInfo);

					// Keeps the target path but takes the extension of the downloaded file, e.g.
					// ...\RobotChanged.temp with ...\x.wvs gives ...\RobotChanged.wvs.
					string projectFileName = Path.ChangeExtension(targetFileName, Path.GetExtension(newFile));

					if (this.fileSystemAccess.FileExists(projectFileName))
					{
						// solution has already been opened - project file is locked
						if (this.IsFileLocked(projectFileName) == false)
						{
							this.fileSystemAccess.DeleteFile(projectFileName);
							this.fileSystemAccess.Move(targetFileName, projectFileName);
						}
						// solution has not been opened
					}
					else
					{
						this.fileSystemAccess.Move(targetFileName, projectFileName);
					}

					return new FileInfo(projectFileName);
				}
			}
			finally
			{
				this.progressService.Progress(100);
				this.progressService.End();
			}
		}
	}
}
