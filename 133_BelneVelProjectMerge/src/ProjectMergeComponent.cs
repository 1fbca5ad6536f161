using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Contracts;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.DataContracts;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage;
using BelneVel.Online;
using BelneVel.ProjectMerge.MergeHelpers;
using BelneVel.ProjectMerge.Properties;
using BelneVel.ProjectMerge.UI;
using BelneVel.ProjectMerge.Utilities;
using Action = System.Action;
using Version = System.Version;

namespace BelneVel.ProjectMerge
{
	/// <summary>Synchronize a deployment package with a project on the robot controller</summary>
	public class ProjectMergeComponent : SyritiaComponent, IProjectMergeManagerEnvironment
	{
		/// <summary>
		/// Context name for the controller that currently owns the usual online task; the merge
		/// clears it while the editor is open and restores it on close.
		/// </summary>
		private const string activeControllerContextName = "BelneVel.ActiveDeviceController";

		private const string mergeStateChangedContextName = "BelneVel.MergeStateChanged";

		private IContext activeControllerContext;

		/// <summary>
		/// True when the command was invoked with CalledFromDeployment as its first or any typed
		/// parameter; then the deployment command runs once merging is finished or skipped.
		/// </summary>
		private bool calledFromDeployment;

		private IList<Command> commands;

		private DeploymentCommunicationWrapper deploymentCommunicationWrapper;

		/// <summary>
		/// Set when a merge editor was already open at command time, so the closing of that earlier
		/// editor does not start deployment a second time.
		/// </summary>
		private bool ignoreNextTask;

		private IDeviceController lastActiveController;

		private IEditorFrame2 mergeEditorFrame;

		private MergeEditorViewModel mergeEditorViewModel;

		private IList<ProjectMergeManager> mergeManagers;

		private IContext mergeStateContext;

		private IObjectStore objectStore;

		private IObjectStoreManager objectStoreManager;

		private ICell offlineCell;

		private IOnlineDevices onlineDevices;

		private IProgress progress;

		private IUIFramework2 uiFramework;

		/// <summary>
		/// When true, no save prompt is shown and the dialog merges as soon as it is ready, without
		/// being shown.
		/// </summary>
		private bool completeSilent;

		private readonly MessageLogger logger = new MessageLogger("General", "BelneVel.ProjectMerge.Properties.Resources");

		private IWorkspaceManagement workspaceManagement;

		/// <summary>Gets all commands of the component</summary>
		public override IEnumerable Commands => commands ?? (commands = GetCommands());

		/// <summary>Gets a callback for reporting progress</summary>
		public ProgressChangedEventHandler ReportProgressCallback => OnMergeManagerProgress;

		/// <summary>
		/// Uses the literal name rather than the constant; both must stay identical.
		/// </summary>
		private IContext ActiveControllerContext => activeControllerContext ?? (activeControllerContext = UIFramework.GetContext("BelneVel.ActiveDeviceController"));

		private DeploymentCommunicationWrapper CommunicationWrapper => deploymentCommunicationWrapper ?? (deploymentCommunicationWrapper = new DeploymentCommunicationWrapper(OnlineDevices, ObjectStore.Configuration.DeployedProjectExtension, ObjectStore.Configuration.ProjectExtension, logger));

		private IContext MergeStateContext => mergeStateContext ?? (mergeStateContext = UIFramework.GetContext("BelneVel.MergeStateChanged"));

		private IObjectStore ObjectStore => objectStore ?? (objectStore = AtomModelExtensions.GetService<IObjectStore>(this));

		/// <summary>Gets the <see cref="T:Syritia.UIFramework.IWorkspaceManagement" />.</summary>
		public IWorkspaceManagement WorkspaceManagement => workspaceManagement ?? (workspaceManagement = GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement);

		private IObjectStoreManager ObjectStoreManager => objectStoreManager ?? (objectStoreManager = AtomModelExtensions.GetService<IObjectStoreManager>(this));

		private IOnlineDevices OnlineDevices => onlineDevices ?? (onlineDevices = AtomModelExtensions.GetService<IOnlineDevices>(this));

		private IProgress Progress => progress ?? (progress = AtomModelExtensions.GetService<IProgress>(this));

		private ISynchronizeInvoke SyncInvoke => TheApplication.SynchronizeInvoke;

		private IUIFramework2 UIFramework => uiFramework ?? (uiFramework = AtomModelExtensions.GetService<IUIFramework2>(this));

		/// <summary>
		/// Gets a manual selected project
		/// </summary>
		/// <returns>manual selected project or null</returns>
		public ProjectInfo GetManualProjectFile()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				CheckFileExists = true,
				DefaultExt = ObjectStore.Configuration.ProjectExtension,
				CheckPathExists = true,
				InitialDirectory = ObjectStore.Configuration.DefaultSolutionDirectory,
				RestoreDirectory = true,
				Filter = string.Format(Resources.ProjectFilesMask, ObjectStore.Configuration.ProjectExtension),
				FilterIndex = 0
			};
			if (openFileDialog.ShowDialog(TheApplication.MainUIParent) != DialogResult.OK)
			{
				return null;
			}
			string fileName;
			// Comparing the open solution with itself is refused; Retry re-opens the file dialog
			// recursively until another file is chosen or the user cancels.
			if (ObjectStore.Solution.ConnectionString.Equals(openFileDialog.FileName, StringComparison.OrdinalIgnoreCase))
			{
				if (MessageBox.Show(TheApplication.MainUIParent, Resources.ErrorCannotCompareWithOpenProject, Resources.Caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Retry)
				{
					return GetManualProjectFile();
				}
				return null;
			}
			fileName = openFileDialog.FileName;
			// The file can vanish between the dialog closing and this check; null then means "no
			// project", the same as a cancel.
			if (!File.Exists(fileName))
			{
				return null;
			}

			return ProjectAccess.Instance.GetProjectInfo(fileName);
		}
		/// <summary>
		/// Gets the directory for the temp directory of the merge project
		/// </summary>
		/// <returns>folder name</returns>
		internal static string GetMergeTempDir()
		{
			// Shared fixed folder under the user's temp path, so concurrent merges would use the
			// same directory.
			return Path.Combine(Path.GetTempPath(), "TempMergeDir");
		}

		/// <summary>
		/// Gets the working cell of the current solution
		/// </summary>
		/// <param name="objectStore">current ObjectStore</param>
		/// <returns>working cell or null if no cell is set</returns>
		internal static ICell GetWorkingCell(IObjectStore objectStore)
		{
			if (!objectStore.Solution.IsOpen)
			{
				return null;
			}
			// Takes the first cell found recursively in the working project, or in the working
			// catalog if there is no project; any further cells are ignored.
			IEnumerator<ICell> enumerator = null;
			if (objectStore.Solution.WorkingProject != null)
			{
				enumerator = objectStore.Solution.WorkingProject.Select<ICell>(true).GetEnumerator();
			}
			else if (objectStore.Solution.WorkingCatalog != null)
			{
				enumerator = objectStore.Solution.WorkingCatalog.Select<ICell>(true).GetEnumerator();
			}
			if (enumerator != null && enumerator.MoveNext() && enumerator.Current != null)
			{
				return enumerator.Current;
			}
			return null;
		}

		/// <summary>
		/// Activates the merge editor if the merge editor is open otherwise this method has no effect
		/// </summary>
		private void ActivateMergeEditorIfOpen()
		{
			if (IsMergeEditorOpen())
			{
				mergeEditorFrame.Activate();
			}
		}

		/// <summary>
		/// checks if the merge editor is open and closed it
		/// </summary>
		private void CloseMergeEditor()
		{
			if (IsMergeEditorOpen())
			{
				mergeEditorFrame.Close();
			}
			// Always unsubscribes, even when no editor was open, so a later subscribe never adds a
			// second SolutionClosed handler.
			SubscribeEvents(subscribe: false);
		}

		/// <summary>
		/// checks if the merge process is started by a task and no other merge process is active, then the next task is executed
		/// </summary>
		private void DoNextTask()
		{
			// Deployment follows only when the merge was started by deployment and this call is
			// not superseding an editor that was already open.
			if (calledFromDeployment && !ignoreNextTask)
			{
				StartDeployment();
			}
		}

		private IList<Command> GetCommands()
		{
			commands = new List<Command>(5)
			{
				new GlobalSyritiaCommand("BelneVel.ProjectMerge", new GlobalSyritiaCommand.ExecuteCommandMethodWithParams(MergeProjects), new GlobalSyritiaCommand.CommandStateMethodWithParams(CanMergeProjects)),
				new GlobalSyritiaCommand("BelneVel.ProjectMergeDialog", new GlobalSyritiaCommand.ExecuteCommandMethodWithParams(MergeProjectsDialog), new GlobalSyritiaCommand.CommandStateMethodWithParams(CanMergeProjects))
			};
			return commands;
		}

		/// <summary>
		/// Evaluates whether the "BelneVel.ProjectMerge" command can be executed
		/// </summary>
		/// <param name="ctx">Context supplied by the caller.</param>
		/// <param name="p">Parameter array supplied by the caller</param>
		/// <returns><see cref="T:Syritia.Components.CommandStates" /> supplied to the caller.</returns>
		private CommandStates CanMergeProjects(object ctx, object[] p)
		{
			if (WorkspaceManagement.ActiveWorkspace == null || !WorkspaceManagement.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming"))
			{
				return CommandStates.Invisible;
			}
			if (!ObjectStore.Solution.IsOpen)
			{
				return CommandStates.Invisible;
			}
			return CommandStates.Enabled;
		}

		/// <summary>
		/// Gets all controllers which should be merged with the new project
		/// </summary>
		/// <param name="parameters">command parameters</param>
		/// <returns>Dictionary with DeviceControllers and new project to merge</returns>
		private Dictionary<IDeviceController, FileInfo> GetControllersToMerge(object[] parameters)
		{
			Dictionary<IDeviceController, FileInfo> noControllers = new Dictionary<IDeviceController, FileInfo>();
			if (parameters == null || parameters.Length == 0)
			{
				return noControllers;
			}
			foreach (object parameter in parameters)
			{
				// Only the first dictionary among the parameters is used; without one the result
				// is empty and nothing is merged in the dialog.
				if (parameter is Dictionary<IDeviceController, FileInfo> result)
				{
					return result;
				}
			}
			return noControllers;
		}

		private void GetEnoughObjectStores()
		{
			// Each manager gets its own object store to load the controller project into, so the
			// loads do not share one solution; these stores are closed and disposed in
			// OnMergeEditorClosed.
			for (int i = 0; i < mergeManagers.Count; i++)
			{
				mergeManagers[i].OnlineObjectStore = ObjectStoreManager.Create();
			}
		}

		/// <summary>
		/// If requiered it asks for permission and resets ActiveDeviceController
		/// </summary>
		/// <returns>true if a controller can be used to initiate the merge process</returns>
		private bool GetPermissionToContinue()
		{
			// The open solution must be saved before comparing; in silent mode it is saved without
			// asking, and declining aborts the merge.
			if (ObjectStore.Solution.IsDirty)
			{
				if (!completeSilent && DialogResult.Yes != MessageBox.Show(TheApplication.MainUIParent, Resources.QuestionSaveSolutionAndResetActiveController, Resources.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					return false;
				}
				ObjectStore.Solution.Save();
			}
			// Remembered before clearing so OnMergeEditorClosed can hand the controller back.
			lastActiveController = ActiveControllerContext.Value as IDeviceController;
			if (ActiveControllerContext.Value == null)
			{
				return true;
			}
			try
			{
				ActiveControllerContext.Value = null;
			}
			catch (Exception e)
			{
				DebugLogger.WriteError(e);
				logger.AddError("CurrentActiveControllerCouldNotBeReset");
			}
			// Success means the context really is cleared; a setter that threw or was ignored
			// makes the merge abort.
			return ActiveControllerContext.Value == null;
		}

		/// <summary>
		/// Starts a task in the background, collects in every thread projects information for each mergeManagers
		/// </summary>
		private void GetProjectsInformation()
		{
			Version solutionVersion = SolutionMetadataManager.GetSolutionVersion(ObjectStore.Solution);
			Guid solutionIdentifier = SolutionMetadataManager.GetSolutionIdentifier(ObjectStore.Solution);
			string solutionName = Path.GetFileName(objectStore.Solution.ConnectionString);
			foreach (ProjectMergeManager mergeManager in mergeManagers)
			{
				BackgroundWorker backgroundWorker = new BackgroundWorker();
				// Captured on the UI thread and applied in the worker so resource strings and
				// formatting match the UI; a neutral culture is only valid as UI culture, so
				// CurrentCulture is left unchanged then.
				CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
				backgroundWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
				{
					Thread.CurrentThread.CurrentUICulture = currentCulture;
					if (!currentCulture.IsNeutralCulture)
					{
						Thread.CurrentThread.CurrentCulture = currentCulture;
					}
					var projectManager = e.Argument as ProjectMergeManager;
					if (projectManager == null)
					{
						return;
					}
					projectManager.GetProjectsInformation(CommunicationWrapper, solutionName, solutionVersion, solutionIdentifier, projectManager.ManualProject);
					e.Result = projectManager;
				};
				backgroundWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs eventArgs)
				{
					if (eventArgs.Error != null)
					{
						DebugLogger.WriteError(eventArgs.Error);
					}
				};
				backgroundWorker.RunWorkerAsync(mergeManager);
				// Starts the workers 100 ms apart rather than all at once; with five controllers
				// the UI thread blocks for about half a second.
				Thread.Sleep(100);
			}
		}
		/// <summary>
		/// checks if the merge editor is open
		/// </summary>
		/// <returns>true if the merge editor is open otherwise false</returns>
		private bool IsMergeEditorOpen()
		{
			return mergeEditorFrame != null;
		}

		/// <summary>
		/// Checks if the a merge initialization is in progress
		/// </summary>
		/// <returns>true if the a merge initialization is in progress otherwise false</returns>
		private bool MergeInitializationInProgress()
		{
			if (mergeEditorViewModel != null)
			{
				// A manager counts as finished only at exactly 100 percent, so a second command is
				// refused while any controller is still loading.
				return mergeManagers.Any((ProjectMergeManager mergeManager) => mergeManager.ProgressValue != 100);
			}
			return false;
		}

		/// <summary>
		/// Checks or requests permissions, opens merge editor and starts collecting process information
		/// Is executed by the command "BelneVel.ProjectMerge"
		/// </summary>
		/// <param name="context">Context supplied by the caller.</param>
		/// <param name="parameters">Parameter array supplied by the caller</param>
		private void MergeProjects(object context, object[] parameters)
		{
			ActivateMergeEditorIfOpen();
			// Here the flag must be the first parameter, unlike the dialog command, which scans
			// all parameters.
			calledFromDeployment = parameters != null && parameters.Length != 0 && MergeCommandParameters.CalledFromDeployment.Equals(parameters[0]);
			completeSilent = parameters != null && parameters.Length != 0 && MergeCommandParameters.CompleteSilent.Equals(parameters[0]);
			ignoreNextTask = IsMergeEditorOpen();
			if (MergeInitializationInProgress())
			{
				logger.AddInfo("MergeInitializationInProgress");
				DoNextTask();
				return;
			}
			offlineCell = GetWorkingCell(ObjectStore);
			if (offlineCell == null)
			{
				logger.AddInfo("NoProjectOpen");
				DoNextTask();
			}
			else if (((ICollection)offlineCell.DeviceControllers).Count == 0)
			{
				logger.AddInfo("ProjectDoesNotCointainsDeviceControllers");
				DoNextTask();
			}
			else if (!GetPermissionToContinue())
			{
				DoNextTask();
			}
			else
			{
				// Order matters: the old editor is closed first, the managers are built before the
				// editor that binds to them, and object stores must exist before the background
				// loads use them.
				CloseMergeEditor();
				SetupMergers(offlineCell.DeviceControllers);
				OpenMergeEditor();
				GetEnoughObjectStores();
				GetProjectsInformation();
			}
		}
		/// <summary>
		/// Checks or requests permissions, opens merge dialog
		/// and starts collecting process information
		/// Is executed by the command "BelneVel.ProjectMergeDialog"
		/// </summary>
		/// <param name="context">Context supplied by the caller.</param> 
		/// <param name="parameters">Parameter array supplied by the caller. The parameters have to be a 
		/// Dictionary&lt;IDeviceController, FileInfo&gt; (User will be asked for these manual projects)</param>
		private void MergeProjectsDialog(object context, object[] parameters)
		{
			Dictionary<IDeviceController, FileInfo> controllersToUpdate = GetControllersToMerge(parameters);
			MergeCommandParameters mergeParameters = GetMergeParameters(parameters);
			calledFromDeployment = mergeParameters == MergeCommandParameters.CalledFromDeployment;
			completeSilent = mergeParameters == MergeCommandParameters.CompleteSilent;
			ignoreNextTask = IsMergeEditorOpen();
			if (MergeInitializationInProgress())
			{
				logger.AddInfo("MergeInitializationInProgress");
				DoNextTask();
				return;
			}
			offlineCell = GetWorkingCell(ObjectStore);
			if (offlineCell == null)
			{
				logger.AddInfo("NoProjectOpen");
				DoNextTask();
				return;
			}
			IDomainObjectList<IDeviceController> deviceControllers = offlineCell.DeviceControllers;
			if (((ICollection)deviceControllers).Count == 0)
			{
				logger.AddInfo("ProjectDoesNotCointainsDeviceControllers");
				DoNextTask();
				return;
			}
			foreach (IDeviceController key in controllersToUpdate.Keys)
			{
				// Every requested controller must belong to the working cell; one unknown
				// controller aborts the whole dialog merge without starting deployment.
				if (!deviceControllers.Contains(key))
				{
					logger.AddInfo("ProjectDoesNotCointainsDeviceControllers");
					return;
				}
			}
			if (!GetPermissionToContinue())
			{
				DoNextTask();
				return;
			}
			// Projects are selected before information is gathered, because the background load
			// reads ManualProject.
			CloseMergeEditor();
			SetupMergers(controllersToUpdate.Keys);
			GetEnoughObjectStores();
			SelectProjects(controllersToUpdate);
			GetProjectsInformation();
			OpenMergeDialog();
		}

		/// <summary>
		/// Gets the selected mergeType
		/// </summary>
		/// <param name="parameters">parameters of the called command</param>
		/// <returns>MergeCommandParameter.None if no parameter or no mergeType, otherwise the mergeType</returns>
		private MergeCommandParameters GetMergeParameters(object[] parameters)
		{
			if (parameters == null || parameters.Length == 0)
			{
				return MergeCommandParameters.None;
			}
			foreach (object parameter in parameters)
			{
				if (parameter is MergeCommandParameters)
				{
					return (MergeCommandParameters)parameter;
				}
			}
			return MergeCommandParameters.None;
		}

		/// <summary>
		/// Closes object stores of the merge managers and deletes all temporary files. 
		/// Sets the states of the workspaces so that it is possible to start the merge process again.
		/// Gives the usual task back to the active controller
		/// </summary>
		private void OnMergeEditorClosed(object sender, EventArgs eventArgs)
		{
			foreach (ProjectMergeManager mergeManager in mergeManagers)
			{
				if (mergeManager.OnlineObjectStore != null)
				{
					if (mergeManager.OnlineObjectStore.Solution.IsOpen)
					{
						string connectionString = mergeManager.OnlineObjectStore.Solution.ConnectionString;
						mergeManager.OnlineObjectStore.Solution.Close();
						// Closes the downloaded controller project and deletes its temporary
						// files, but never a project file the user picked manually.
						if (mergeManager.ManualProject == null || !connectionString.Equals(mergeManager.ManualProject.Path, StringComparison.OrdinalIgnoreCase))
						{
							DeploymentCommunicationWrapper.DeleteAll(connectionString);
						}
					}
					mergeManager.OnlineObjectStore.Dispose();
				}
				mergeManager.Dispose();
			}
			mergeManagers.Clear();
			mergeEditorFrame = null;
			mergeEditorViewModel.Dispose();
			mergeEditorViewModel = null;
			// Forces collection so the disposed object stores release their file handles before
			// the next merge reuses the temporary folder.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			// With no solution open there is nothing to restore or deploy, so only the per-merge
			// state is reset.
			if (!ObjectStore.Solution.IsOpen)
			{
				lastActiveController = null;
				ignoreNextTask = false;
				return;
			}
			// Restores the controller only when nobody set another one while the editor was open.
			if (lastActiveController != null && ActiveControllerContext.Value == null)
			{
				ActiveControllerContext.Value = lastActiveController;
			}
			DoNextTask();
			ignoreNextTask = false;
		}
		/// <summary>
		/// Receives progress of the merge managers and passes it on to <see cref="T:Syritia.Components.IProgress" />.
		/// </summary>
		private void OnMergeManagerProgress(object sender, ProgressChangedEventArgs e)
		{
			// Protocol of the managers: a negative value starts progress, a value above 100 ends
			// it and shows the text in the status bar, and 0 to 100 is scaled to 0.0 to 1.0, so 50
			// becomes 0.5.
			if (e.ProgressPercentage < 0)
			{
				Progress.Begin(e.UserState as string, 0);
			}
			else if (e.ProgressPercentage > 100)
			{
				Progress.End();
				UIFramework.StatusText = (e.UserState as string);
			}
			else
			{
				Progress.Progress((float)(e.ProgressPercentage / 100.0), e.UserState as string);
			}
		}

		private void OnSolutionClosed(object sender, EventArgs e)
		{
			CloseMergeEditor();
		}

		/// <summary>
		/// open the wpf dialog for merging
		/// </summary>
		private void OpenMergeDialog()
		{
			AdditionalToolDialog dialog = new AdditionalToolDialog(mergeEditorViewModel)
			{
				Title = CommonResourceService.GetString("BelneVel.ProjectMerge")
			};
			dialog.DoNext();
			SubscribeEvents(subscribe: true);
			if (completeSilent)
			{
				// In silent mode the dialog is never shown; the merge runs when the view model
				// reports ready, and cleanup is called directly because no window close will
				// trigger it.
				dialog.ViewModel.ReadyForMerge += delegate
				{
					dialog.ViewModel.DoMerge();
					OnMergeEditorClosed(null, null);
				};
			}
			else
			{
				TheApplication.ShowWpfDialog(dialog);
			}
		}

		private void OpenMergeEditor()
		{
			mergeEditorFrame = UIFramework.OpenEditorWindow("MergeEditor", new MergeEditor
			{
				ViewModel = mergeEditorViewModel
			});
			mergeEditorFrame.Caption = CommonResourceService.GetString("BelneVel.ProjectMerge");
			mergeEditorFrame.IconName = "MergeManager";
			mergeEditorFrame.EndInit();
			mergeEditorFrame.Closed += OnMergeEditorClosed;
			mergeEditorViewModel.EditorFrame = mergeEditorFrame;
			SubscribeEvents(subscribe: true);
		}

		/// <summary>
		/// sets the selected Merge project for the mergemanagers
		/// </summary>
		/// <param name="controllersToUpdate">Dictionary with controllers and new project</param>
		private void SelectProjects(Dictionary<IDeviceController, FileInfo> controllersToUpdate)
		{
			foreach (ProjectMergeManager mergeManager in mergeEditorViewModel.MergeManagers)
			{
				if (controllersToUpdate.ContainsKey(mergeManager.OfflineController))
				{
					FileInfo fileInfo = controllersToUpdate[mergeManager.OfflineController];
					if (fileInfo != null)
					{
						mergeManager.SelectedMergeProjectType = SelectedMergeProject.ManualProject;
						mergeManager.ManualProject = new ProjectInfo
						{
							Path = fileInfo.FullName
						};
					}
					else
					{
						mergeManager.SelectedMergeProjectType = SelectedMergeProject.ActiveProject;
					}
					continue;
				}
				// Every manager was built from the dictionary keys, so a missing key means the
				// dictionary and the managers are out of step.
				throw new InvalidOperationException("Mergemanager was created for a unknown controller");
			}
		}
		/// <summary>
		/// Setups a mergemanager for each robot
		/// </summary>
		/// <param name="controllersToMerge">list of controllers</param>
		private void SetupMergers(IEnumerable<IDeviceController> controllersToMerge)
		{
			ProjectAccess.SetServiceProvider(ComponentFramework);
			Version solutionVersion = SolutionMetadataManager.GetSolutionVersion(ObjectStore.Solution);
			Guid solutionIdentifier = SolutionMetadataManager.GetSolutionIdentifier(ObjectStore.Solution);
			TypedComparerDescription[] comparerDescriptions = base.ConfigurationService.ReadConfiguration("BelneVel.ObjectDiffService.Configuration") as TypedComparerDescription[];
			mergeManagers = new List<ProjectMergeManager>(5);
			foreach (IDeviceController item in controllersToMerge)
			{
				ProjectMergeManager projectMergeManager = new ProjectMergeManager(item, ObjectStore, offlineCell, solutionVersion, solutionIdentifier, this, logger, base.ComponentFramework, comparerDescriptions);
				// When deployment calls, complete controllers are preset to DontMerge; the others
				// are marked as needing a merge.
				if (calledFromDeployment)
				{
					if (projectMergeManager.IsComplete)
					{
						projectMergeManager.SelectedMergeProjectType = SelectedMergeProject.DontMerge;
					}
					else
					{
						projectMergeManager.IsNoMergeNeeded = false;
					}
				}
				mergeManagers.Add(projectMergeManager);
			}
			mergeEditorViewModel = new MergeEditorViewModel(ObjectStore, mergeManagers, base.ComponentFramework, logger, MergeStateContext, OnlineDevices, this);
		}

		/// <summary>
		/// Call the Deployment Command in the merge process, if called by Deployment
		/// </summary>
		private void StartDeployment()
		{
			ISyritiaCommandManager service = AtomModelExtensions.GetService<ISyritiaCommandManager>(this);
			CommandInfo cmd;
			try
			{
				cmd = service.GetCommandInfo("KrcOnline.Deploy");
			}
			catch (SyritiaException)
			{
				cmd = null;
			}
			if (cmd == null)
			{
				return;
			}
			try
			{
				Action action = delegate
				{
					cmd.Command.Execute(null, new object[0]);
				};

				if (SyncInvoke != null)
				{
					// Deployment is queued on the UI thread, so it starts only after the current
					// merge cleanup returns.
					SyncInvoke.BeginInvoke(action, null);
					return;
				}
				action();
			}
			catch (Exception exception)
			{
				DebugLogger.WriteError(exception);
			}
		}

		private void SubscribeEvents(bool subscribe)
		{
			if (subscribe)
			{
				ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
			}
			else
			{
				ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
			}
		}
	}
}
