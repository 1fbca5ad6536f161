/*
 * Command handlers and command-state queries for the main component, covering project lifecycle
 * (new, from template, close, exit), checks for missing option packages, opening machine files in
 * editors, the full-screen workspace toggle, hiding option catalogs and error reports. Most
 * handlers act on the shared `ObjectStore.Solution`, `UiFramework2` and `WorkspaceManager`, and
 * several use the `commandsAvailable`, `fullScreenWorkspace` and
 * `originalWorkspaceBeforeFullScreen` fields. The state methods return `Hidden` or `Visible` from
 * the current selection, workspace or transaction state. Creation paths call
 * `CloseCurrentSolution` first and stop if it returns false. Creating a solution runs inside a
 * transaction that is committed or rolled back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Views;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.ProjectTemplatesHandling;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Product;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.BrisaLio.Commands;
using BelneVel.BrisaLio.ProjectManager;

namespace BelneVel.BrisaLio
{
    /// <summary>
    /// BrisaLioComponent
    /// </summary>
    public partial class BrisaLioComponent 
		: SyritiaComponent
		, IOptionFileDeleteService
		, IOptionFileUpdateService
		, IOptionFileManipulationService
		, IFileManipulationProgressReporterCreator
		, IMessageLogs2
		, IServiceProvider
		, IDialogManager
		, IDialogService
		, IImportExportFactory
	{
		#region Operations

		/// <summary>
		/// Checks the loaded cell for mandatory options (e.g. used but without respective package where package-specific action should be defined in command)
		/// </summary>
		private void CheckAvailableOptions()
		{
			// `optionsString` builds the text for the warning, and `optionDescriptions` keys each
			// option by `Identifier` for the download. Two missing options A and B with MinVersion
			// 1.2 give "A(V1.2.0), B(V1.2.0)", since `ToString(3)` keeps three version parts.
			StringBuilder optionsString = new StringBuilder();
			Dictionary<string, IOptionDescription> optionDescriptions = new Dictionary<string, IOptionDescription>();
			ICell theCell = AtomsServices.TheCell;
			// With no cell loaded, nothing is checked, warned about or downloaded.
			if (theCell == null)
			{
				return;
			}

			foreach (var deviceController in theCell.DeviceControllers)
			{
				foreach (var optionDescription in deviceController.Options.Where(optionDescription => !optionDescription.CheckIfOptionShouldBeIgnoredOnProjectActivation()))
				{
					// Only options whose package is not contained are reported. An identifier used
					// by two controllers appears twice in the text but only once in the
					// dictionary.
					if (!OptionPackageAccess.Instance.IsPackageContained(optionDescription.Identifier))
					{
						// The separator is chosen before the current option is added to the
						// dictionary, so the first entry gets no leading comma.
						optionsString.AppendFormat("{0}{1}(V{2})", optionDescriptions.Any() ? ", " : string.Empty,
							optionDescription.GetNameForUser(), optionDescription.MinVersion.NormalizeVersion().ToString(3));

						if (!optionDescriptions.ContainsKey(optionDescription.Identifier))
						{
							optionDescriptions.Add(optionDescription.Identifier, optionDescription);
						}
						else // Make sure we download the most recent one from the catalog in case there are different versions of the option (e.g. Sequence Utilities for RobTeam 1 & 2).
						{
							// The entry with the higher MinVersion wins. Versions 1.0 then 2.1
							// store 2.1, and 2.1 then 1.0 also keep 2.1.
							if (optionDescriptions[optionDescription.Identifier].MinVersion < optionDescription.MinVersion)
							{
								optionDescriptions[optionDescription.Identifier] = optionDescription;
							}
						}
					}
				}
			}

			// Do not give run time warning in case nothing is wrong with deployed options.
			if (!optionDescriptions.Any()){return;}

			// The warning is logged before the download is tried, so it stays even when the
			// download fails.
			BrisaLioLog.AddWarning("OptionPackageMissing",optionsString.ToString());

            try
            {
                // A download failure is logged and swallowed, and the method returns normally.
                ProjectExplorerUtilitiesProvider.DownloadOptions(optionDescriptions);
            }
            catch (Exception ex)
			{
				LogError("ErrorDownloadingOptions");
			    DebugLogger.WriteError(ex);
            }
        }

        private void ClearSelection()
		{
			UiFramework2.SelectedObject = null;
		}

		/// <summary>
		/// The clear-selection command is shown only when exactly one object is selected and a
		/// solution is open.
		/// </summary>
		private CommandStates ClearSelectionCommandState()
		{
			if (this.UiFramework2.GetSingleSelectedObject() == null || !this.ObjectStore.Solution.IsOpen)
				return CommandStates.Hidden;
			return CommandStates.Visible;
		}

		/// <summary>
		/// Returns true when no solution is open, and callers such as `EndNewSolution` and `DoExit`
		/// continue only on that kind of success.
		/// </summary>
		private bool CloseCurrentSolution()
		{
			if (!this.ObjectStore.Solution.IsOpen)
				return true;
			// If the UI declines to close the solution, the solution is saved and false is
			// returned while it stays open. Without a UI it is saved and true is returned, as
			// nobody can be asked; a new or opened solution then replaces it.
			if (this.ObjectStoreUi2 != null && this.ObjectStoreUi2.CloseSolution())
				return true;
			this.ObjectStore.Solution.Save();
			return this.ObjectStoreUi2 == null || !this.ObjectStore.Solution.IsOpen;
		}

		/// <summary>
		/// Each editor in the given list is passed to `CloseEditor` with the same `withoutCheck`
		/// flag.
		/// </summary>
		private static void CloseEditors(List<IEditorFrame2> editors, bool withoutCheck)
		{
			foreach (IEditorFrame2 editor in editors)
				BrisaLioComponent.CloseEditor(editor, withoutCheck);
		}

		private void CloseSolutionDependentEditors(bool withoutCheck)
		{
			// The loop runs over a copy of `Editors`, so closing an editor does not alter the
			// sequence being enumerated.
			foreach (IEditorFrame2 editor in new List<IEditorFrame2>(this.UiFramework2.Editors))
			{
				try
				{
					// Editors whose control does not implement `IEditorBehavior` are treated as
					// solution-dependent and closed. An exception for one editor is logged and the
					// loop goes on.
					IEditorBehavior editorBehavior = ((IFrameworkWindow2) editor).Control as IEditorBehavior;
					if (editorBehavior == null || editorBehavior.SolutionDependant)
						BrisaLioComponent.CloseEditor(editor, withoutCheck);
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError(ex);
				}
			}
		}

		/// <summary>
		/// Returns null when "File.RecentFileCollection" is not registered, so callers must handle
		/// null.
		/// </summary>
		private LandaliaRecentFilesCollectionCommand CreateRecentFilesCommand()
		{
			if (this.CommandManager.Contains("File.RecentFileCollection"))
				return new LandaliaRecentFilesCollectionCommand(this.WorkspaceManager, (CollectionCommand) this.CommandManager.GetCommandInfo("File.RecentFileCollection").Command);
			return null;
		}

		/// <summary>
		/// Dialog copy clipboard command.
		/// </summary>
		/// <param name="obj"></param>
		private void Dialog_ECopyToClippboard(object obj)
		{
			// A missing dialog info or empty clipboard text leaves the clipboard untouched.
			var dialogInfo = obj as IInformation;
			if (string.IsNullOrEmpty(dialogInfo?.ClipboardText))
			{
				return;
			}

			Clipboard.SetData(DataFormats.UnicodeText, dialogInfo.ClipboardText);
		}

		private void DoExit()
		{
			try
			{
				this.CloseCurrentSolution();
				// If the user declined to close, the solution is still open and the application
				// stays running.
				if (this.ObjectStore.Solution.IsOpen)
					return;
				this.UiFramework2.Close();
			}
			catch (Exception ex)
			{
				// Any exception during exit is shown to the user as text instead of being
				// propagated.
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// dos the full screen.
		/// </summary>
		private void DoFullScreen()
		{
			// A non-null saved workspace means full screen is active, so this branch switches back
			// and clears it. The next call then enters full screen again.
			if (originalWorkspaceBeforeFullScreen != null)
			{
				WorkspaceManager.ActiveWorkspace = originalWorkspaceBeforeFullScreen;
				originalWorkspaceBeforeFullScreen = null;
			}
			else
			{
				// The "WorkspaceFullScreen" workspace is looked up once and cached in
				// `fullScreenWorkspace` for later toggles.
				if (fullScreenWorkspace == null)
				{
					foreach (IWorkspace workspace in WorkspaceManager.Workspaces)
					{
						if (workspace.SystemName == "WorkspaceFullScreen")
						{
							fullScreenWorkspace = workspace;
							break;
						}
					}
				}

				// If no such workspace exists, the toggle does nothing.
				if (fullScreenWorkspace == null){return;}

				originalWorkspaceBeforeFullScreen = WorkspaceManager.ActiveWorkspace;
				WorkspaceManager.ActiveWorkspace = fullScreenWorkspace;
			}
		}

		private void DoImports()
		{
			// Machine data files are imported first, then network addresses.
			this.AtomsServices.GetServiceSafe<IMadaImporter>().ImportMada();
			this.AtomsServices.GetServiceSafe<INetworkImporter>().ImportNetworkAddresses();
		}

		private void EditMadas()
		{
			// The machine is either the selected kinematic machine or the execution resource of a
			// selected job. `GetEditMadasCommandState` uses the same rule, so the command is
			// visible only when this finds a machine.
			object singleSelectedObject = this.UiFramework2.GetSingleSelectedObject();
			IKinematicMachine kinematicMachine = singleSelectedObject as IKinematicMachine;
			if (kinematicMachine == null)
			{
				IJob job = singleSelectedObject as IJob;
				if (job != null)
					kinematicMachine = job.ExecutionResource;
			}
			if (kinematicMachine == null)
				return;
			// When "KrlEditor.Open" is registered, each file is opened through that command.
			// Otherwise a generic editor is chosen by file extension.
			CommandInfo commandInfo = this.CommandManager.GetCommandInfo("KrlEditor.Open");
			string robotModelName;
			Version robotModelVersion;
			IList<string> madaFiles = kinematicMachine.GetMadaFiles(out robotModelName, out robotModelVersion);
			// With no files, a warning names the machine and the status text is reset.
			if (madaFiles.Count == 0)
			{
				BrisaLioComponent.BrisaLioLog.AddWarning("WarningNoMadasForMachine", kinematicMachine.DisplayName);
				this.EndProgress();
			}
			else
			{
				int fileIndex = 0;
				this.ProgressService.Begin(BelneVel.BrisaLio.Properties.Resources.OpenMadas, madaFiles.Count);
				foreach (string madaFile in madaFiles)
				{
					try
					{
						// `fileIndex` is advanced before the open attempt, so it counts attempts,
						// not successfully opened files.
						this.ProgressService.Progress(fileIndex++, madaFile);
						Uri uri = ExternalFilesUtilities.CreateArchiveFileUri(madaFile);
						if (commandInfo != null)
						{
							commandInfo.Command.Execute(kinematicMachine, uri);
						}
						else
						{
							IEditorFrame2 editorFrame = this.UiFramework2.OpenEditor(Path.GetExtension(madaFile), uri, false);
							// The caption is the path relative to the machine root. With root
							// "C:\M" and file "C:\M\R1\a.dat", the caption is "\R1\a.dat".
							editorFrame.Caption = madaFile.Remove(0, kinematicMachine.MadaRootPath.Length);
							editorFrame.IconName = "WindowKRLEditor.Icon";
							editorFrame.EndInit();
						}
					}
					catch (Exception ex)
					{
						// A failure for one file is logged, and the remaining files are still
						// opened.
						DebugLogger.WriteError(ex);
					}
				}
				if (fileIndex == 0)
					BrisaLioComponent.BrisaLioLog.AddWarning("WarningNoMadasForMachine", kinematicMachine.DisplayName);
				this.EndProgress();
			}
		}

        /// <summary>
        /// Ends the work with the "New Project" dialog - qith or without file from template
        /// </summary>
        private void EndNewSolution(string fileName)
		{
			// If the current solution cannot be closed, no new solution is created.
			if (!CloseCurrentSolution())
				return;
			string connectionString = GetConnectionString(fileName, ProjectExplorerUtilitiesProvider.ProjectFileExtension);
			try
			{
				this.ObjectStore.CurrentTransactionDomain.StartTransaction("CreateSolution");
				this.ObjectStore.Solution.New(connectionString);
				this.ObjectStore.CurrentTransactionDomain.CommitTransaction();
			}
			catch (Exception ex)
			{
                // On failure the transaction is rolled back and an error is logged. The metadata,
                // save and transaction clearing below still run.
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                DebugLogger.WriteError(ex);
				BrisaLioComponent.BrisaLioLog.AddError("ErrorWhenCreatingSolution");
			}
			SolutionMetadataManager.SetCreatingTool(this.ObjectStore.Solution);
			this.ObjectStore.Solution.Save();
			this.ObjectStore.CurrentTransactionDomain.ClearTransactions();
			this.ActivateSolutionViewControlBar();
		}

		/// <summary>
		/// Ends the work with the new project - qith or without file from template
		/// </summary>
		private void EndNewSolutionFromTemplate(string newFileName, ProjectTemplateDescription templateDescription)
		{
			// Without a template, this falls back to the plain new-solution path.
			if (templateDescription == null)
			{
				EndNewSolution(newFileName);
				return;
			}

			// Closing the current solution, freeing the target file and creating its directory
			// must all succeed, in that order, before the template is used.
			if (!CloseCurrentSolution())
				return;
		    if (!EnsureFileIsFree(newFileName))
		    {
		        return;
		    }

		    if (!EnsureDirExists(newFileName))
		    {
                return;
		    }

			// The saved cursor is restored on every exit path from the try block.
			Cursor cursor = Cursor.Current;

			try
			{
				// Destination path set and will be created in the CreateProject Routine.
				templateDescription.ProjectName = newFileName;

				// Wait cursor!
				Cursor.Current = Cursors.WaitCursor;
				// New project creation
				ProjectTemplatesManager.CreateProject(templateDescription, Site);

                // Touch the file to have in the "Recent Projects" a relevant sorting:
                File.SetCreationTime(newFileName, DateTime.Now);

                // Back with default cursor
				Cursor.Current = cursor;
			}
			catch (OperationCanceledException)
			{
				// On cancellation, commands are re-enabled (`Idle` checks `commandsAvailable`) and
				// the project manager dialog reopens in New mode without opening any file.
				Cursor.Current = cursor;

				// Fast restart of the dialog
				commandsAvailable = true;
				ShowProjectManagerDialog(ProjectManagerFunction.New);
				return;
			}
			catch (Exception ex)
			{
				// Other errors are logged, and the method then still tries to open `newFileName`.
				// If that fails, only an info message is added.
				Cursor.Current = cursor;
				DebugLogger.WriteError(ex);
				BrisaLioComponent.BrisaLioLog.AddError("ErrorWhenCreatingSolution");
			}

			// open the new Solution from file.
			if (!OpenSolutionFromFile(newFileName, false))
				BrisaLioComponent.BrisaLioLog.AddInfo("InfoCannotOpenFileAsTemplate");
		}

		private void EndProgress()
		{
			this.ProgressService.End();
			// Ending progress also resets the status bar to the ready text.
			this.UiFramework2.StatusText = BelneVel.BrisaLio.Properties.Resources.StatusReady;
		}

		private void EnsureDefaultSolutionsDir()
		{
			try
			{
                // A failure to create the default solution directory is logged and not rethrown.
                CreateDirectory(this.objectStore.Configuration.DefaultSolutionDirectory);
            }
			catch (Exception ex)
			{
                DebugLogger.WriteError(ex);
            }
		}

		private void ForceSolutionClose()
		{
			try
			{
				// Closes without asking the UI. A failure is logged and the user is advised to
				// restart.
				this.ObjectStore.Solution.Close();
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				MessageBox.Show(TheApplication.MainUIParent, "An error occured saving and closing the solution. It is recommended that you restart the application.", BelneVel.BrisaLio.Properties.Resources.TxtCaptionProjectManager, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void GenerateErrorReport()
		{
			// A dirty solution is reported only if the user confirms with OK. A clean solution
			// proceeds without asking.
			if (this.ObjectStore.Solution.IsDirty && MessageBox.Show(BelneVel.BrisaLio.Properties.Resources.ErrorReportSaveSolution, BelneVel.BrisaLio.Properties.Resources.ErrorReportSaveSolutionTitle, MessageBoxButtons.OKCancel) != DialogResult.OK)
				return;
			string tempDirectory = string.Empty;
			try
			{
				string deployedFile = string.Empty;
				// An open solution is saved and deployed into a fresh random temp directory, and
				// that file is attached to the report. With no solution open, an empty path is
				// passed.
				if (this.ObjectStore.Solution.IsOpen)
				{
					this.SaveSolution();
					tempDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
					deployedFile = Path.Combine(tempDirectory, this.ObjectStore.Solution.Name + this.ObjectStore.Configuration.DeployedProjectExtension);
					this.ObjectStore.Solution.Deploy(deployedFile);
				}
				DialogExceptionHandling.ReportError(deployedFile);
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex, "Could not deploy the current project for generating the error report.");
				DialogExceptionHandling.ReportError();
			}
			finally
			{
				// The temp directory is removed and the Reports folder is opened whether or not
				// reporting succeeded.
				if (!string.IsNullOrEmpty(tempDirectory))
					DirectoryExtended.DeleteFailSafe(tempDirectory, true);
				Process.Start("explorer.exe", Path.Combine(TheApplication.UserAppDataPath, "Reports"));
			}
		}

		private string GetCatalogPath(CatalogLabel catalogLabel)
		{
			// A label `Name` that is an existing file path wins. Otherwise DisplayName "Robots"
			// with CatalogExtension ".cat" becomes "Robots.cat" under the default catalog
			// directory, resolved against the startup path. The method returns null when that file
			// is missing.
			if (File.Exists(catalogLabel.Name))
				return catalogLabel.Name;
			string path = Path.Combine(this.ObjectStore.Configuration.DefaultCatalogDirectory, Path.ChangeExtension(catalogLabel.DisplayName, this.ObjectStore.Configuration.CatalogExtension));
			string fullPath = Path.Combine(TheApplication.ApplicationStartupPath, path);
			if (!File.Exists(fullPath))
				return null;
			return fullPath;
		}

		private CommandStates GetCloseAllEditorsState()
		{
			// The close-all-editors command is hidden when no editor is open.
			if (!this.UiFramework2.Editors.Any<IEditorFrame2>())
				return CommandStates.Hidden;
			return CommandStates.Visible;
		}

		private CommandStates GetEditMadasCommandState()
		{
			object singleSelectedObject = this.UiFramework2.GetSingleSelectedObject();
			IKinematicMachine kinematicMachine = singleSelectedObject as IKinematicMachine;
			if (kinematicMachine == null)
			{
				IJob job = singleSelectedObject as IJob;
				if (job != null)
					kinematicMachine = job.ExecutionResource;
			}
			if (kinematicMachine == null)
				return CommandStates.Hidden;
			return CommandStates.Visible;
		}

		/// <summary>
		/// Creates a separate object store that copies the project extension, deployed extension
		/// and archive type, so files it handles match the main store's formats.
		/// </summary>
		private IObjectStore GetHelperStore()
		{
			IObjectStore objectStore = this.ComponentFramework.GetServiceSafe<IObjectStoreManager>().Create();
			objectStore.Configuration.ProjectExtension = this.ObjectStore.Configuration.ProjectExtension;
			objectStore.Configuration.DeployedProjectExtension = this.ObjectStore.Configuration.DeployedProjectExtension;
			objectStore.Configuration.ArchiveType = this.ObjectStore.Configuration.ArchiveType;
			return objectStore;
		}

	    private IEnumerable<IDeviceController> GetRoboTeamControllersToUpdate()
	    {
		    // `RobotNetworks` is read when the method is called, while the nested filtering runs
		    // only when the result is enumerated. The result yields the out-of-date controllers of
		    // every robot team in every network.
		    return from robotsNetwork in this.AtomsServices.TheCell.RobotNetworks
			    from roboTeam in robotsNetwork.RoboTeams
			    from controller in roboTeam.Controllers
			    where controller.IsOutOfDate
			    select controller;
	    }

		private void HideOptionCatalogs(IEnumerable<string> optionCatalogs)
		{
			ISyritiaConfigurationService configurationService = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
			// Without a configuration service, no catalog is hidden.
			if (configurationService == null)
				return;
			CatalogViewConfiguration[] catalogViewConfigurationArray = configurationService.ReadConfiguration("Syritia.ObjectStoreUI.CatalogViews") as CatalogViewConfiguration[];
			// A missing or empty configuration starts from a single default entry.
			if (catalogViewConfigurationArray == null || catalogViewConfigurationArray.Length == 0)
				catalogViewConfigurationArray = new CatalogViewConfiguration[1]
				{
					new CatalogViewConfiguration()
				};
			List<CatalogViewConfiguration> catalogViewConfigurationList = new List<CatalogViewConfiguration>(catalogViewConfigurationArray);
			foreach (string optionCatalog in optionCatalogs)
			{
				// A name ending in the catalog extension (case-insensitive) is reduced to its file
				// name without extension, which also drops any directory. "Opt.cat" becomes "Opt".
				string cleanedCatalogName = optionCatalog.EndsWith(this.ObjectStore.Configuration.CatalogExtension, StringComparison.OrdinalIgnoreCase) ? Path.GetFileNameWithoutExtension(optionCatalog) : optionCatalog;
				// An entry with exactly the same name is marked hidden. Otherwise a new hidden
				// entry using the domain objects provider is added.
				CatalogViewConfiguration catalogViewConfiguration = catalogViewConfigurationList.FirstOrDefault<CatalogViewConfiguration>(c => c.CatalogName == cleanedCatalogName);
				if (catalogViewConfiguration != null)
				{
					catalogViewConfiguration.Hidden = true;
				}
				else
				{
					catalogViewConfigurationList.Add(new CatalogViewConfiguration()
					{
						CatalogName = cleanedCatalogName,
						Hidden = true,
						Provider = "Syritia.ObjectStoreUI.StructureProvider.DomainObjectsProvider, Syritia.ObjectStoreUI"
					});
				}
			}
			SyritiaComponentConfigurationListItem[] configurationItems = catalogViewConfigurationList.OfType<SyritiaComponentConfigurationListItem>().ToArray<SyritiaComponentConfigurationListItem>();
			// Without a UI framework, neither the view nor the stored configuration is changed.
			if (this.UiFramework2 == null)
				return;
			object control = ((IFrameworkWindow2) this.UiFramework2.ControlBarFrameDictionary["CatalogView"]).Control;
			// The catalog view's non-public "configurations" field is replaced by reflection. If
			// that field is not found, the stored configuration is not written either.
			FieldInfo field = control.GetType().GetField("configurations", BindingFlags.Instance | BindingFlags.NonPublic);
			if (field == null)
				return;
			field.SetValue(control, catalogViewConfigurationList.ToArray());
			configurationService.WriteConfiguration("Syritia.ObjectStoreUI.CatalogViews", configurationItems);
		}

		private CommandStates Idle()
		{
			// Commands using this state are hidden while a transaction is active or while commands
			// are disabled.
			if (this.ObjectStore.CurrentTransactionDomain.IsTransactionActive || !this.commandsAvailable)
				return CommandStates.Hidden;
			return CommandStates.Visible;
		}

		private CommandStates IdleInProgrammingWorkspace(object context, object[] parameters)
		{
			if (this.WorkspaceManager.ActiveWorkspace == null)
				return CommandStates.Hidden;
			// Commands using this state are visible only in the workspace named
			// "WorkspaceProgramming" and only when `Idle` allows.
			if (!(this.WorkspaceManager.ActiveWorkspace.SystemName == "WorkspaceProgramming"))
				return CommandStates.Hidden;
			return this.Idle();
		}

		private CommandStates IdleInProgrammingWorkspace()
		{
			// The parameterless overload passes nulls, which the two-argument version does not
			// read.
			return this.IdleInProgrammingWorkspace(null, null);
		}
		#endregion
	}
}
