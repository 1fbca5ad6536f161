/*
 * Generates a device project from input data, or reworks an existing one, then optionally
 * generates code, verifies, exports files and deploys it. CreateProject gets an input reader and
 * an action list, sorts the actions with CompareActions, and has ProjectCreator build the solution
 * by running each enabled action. Later stages reopen the saved project through OpenSolution.
 * Every stage is gated on the static LogHelper.ErrorCount, so any logged error stops the stages
 * after it. progressPercentage accumulates across stages, and outputFiles collects paths that
 * OnDisposing deletes when the run ended with errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ISolutionInfoService = Syritia.Components.ISolutionInfoService;
using ServiceNotFoundException = Syritia.Components.ServiceNotFoundException;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.ProjectGenerator.Action;
using BelneVel.ProjectGenerator.Mappings;
using BelneVel.TransformationService;

namespace BelneVel.ProjectGenerator.Implementation
{
	/// <summary>
	/// Runs the create, export and deploy commands, each of which does nothing unless its flag in
	/// IGeneratorEnvironment is set. The instance disposes its ProjectCreator after one project
	/// creation, so it is meant for a single CreateProject run.
	/// </summary>
	public class ProjectBuilder : BelneVel.CoreUtil.LightWeightService, IProjectBuilder
	{
		/// <summary>
		/// Resolves the environment, builds the ProjectCreator from it, and opens the log under
		/// RootPath combined with LogPath. OnDisposing closes that log, so the builder must be
		/// disposed.
		/// </summary>
		public ProjectBuilder(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			this.environment = serviceProvider.GetServiceSafe<IGeneratorEnvironment>();
			this.projectCreator = new ProjectCreator(serviceProvider, this.environment);
			LogHelper.CreateLog(Path.Combine(this.environment.RootPath, this.environment.LogPath), true);
			this.progressPercentage = 0;
		}

		/// <summary>
		/// Takes a ready ProjectCreator instead of building one; progressPercentage starts at its
		/// default of zero.
		/// </summary>
		internal ProjectBuilder(IServiceProvider serviceProvider, ProjectCreator projectCreator)
			: base(serviceProvider)
		{
			this.environment = serviceProvider.GetService<IGeneratorEnvironment>();
			this.projectCreator = projectCreator;
			LogHelper.CreateLog(Path.Combine(this.environment.RootPath, this.environment.LogPath), true);
		}

		/// <summary>
		/// Raised with the running total from OnProjectBuilderProgressChanged, with the message as
		/// UserState, and finally with 100 from ProjectBuilderEndProgress.
		/// </summary>
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Returns true at once when the generate command is off; otherwise returns whether
		/// ErrorCount is still zero after all stages. Exceptions are logged with their own text and
		/// rethrown, while the finally block still reports 100% and writes the summary.
		/// </summary>
		public bool CreateProject()
		{
			if (!this.environment.GenerateProjectCommand)
			{
				return true;
			}

			IInputReader inputReader;
			// Throws before any timing or logging when no input reader can be found.
			var actionListGenerator = this.InitializeServices(out inputReader);

			var stopwatch = new Stopwatch();
			stopwatch.Start();

			LogHelper.WriteInfo("Start generating", 12);

			LogHelper.WriteInfo("ProjectGeneratorApp version: {0}", 10, GetAssemblyFileVersion(Assembly.GetEntryAssembly()));
			LogHelper.WriteInfo("ProjectGenerator version: {0}", 11, GetAssemblyFileVersion(Assembly.GetExecutingAssembly()));

			var arguments = Environment.GetCommandLineArgs();
			LogHelper.WriteInfo("Executing: {0}", 1, string.Join(" ", arguments.ToList()));

			LogHelper.WriteInfo("Generate project ({0}) with the following options:", 1, this.environment.ProjectPath);
			if (this.environment.ForceCatalogScan)
			{
				LogHelper.WriteInfo("...Force Catalog Scan", 1);
			}

			if (this.environment.ForceSave)
			{
				LogHelper.WriteInfo("...Force Save Project", 1);
			}

			if (this.environment.SuppressCodeGeneration)
			{
				LogHelper.WriteInfo("...Suppress Code Generation", 1);
			}

			if (this.environment.SuppressFileExport)
			{
				LogHelper.WriteInfo("...Suppress file export", 1);
			}

			if (this.environment.SuppressSafetyConfig)
			{
				LogHelper.WriteInfo("...Suppress safety configuration", 1);
			}

			if (this.environment.SuppressVerify)
			{
				LogHelper.WriteInfo("...Suppress verify project", 1);
			}

			if (this.environment.DeployProjectCommand)
			{
				LogHelper.WriteInfo("...Deploy Project to IP {0}", 1, this.environment.TargetIP);
			}

			try
			{
				var baseLinePath = this.CreateProjectInternal(actionListGenerator, inputReader);
				// Code generation, verification and export each run only while ErrorCount is zero,
				// so an error logged at any earlier point skips every stage after it.
				if (!this.environment.SuppressCodeGeneration && LogHelper.ErrorCount == 0)
				{
					this.GenerateCodeOnProject(baseLinePath);
				}

				// The project path is recorded even when later stages fail, so
				// DeleteOutputFilesOnError can remove the generated project.
				outputFiles.Add(baseLinePath);

				if (!this.environment.SuppressVerify && !string.IsNullOrEmpty(baseLinePath) && LogHelper.ErrorCount == 0)
				{
					this.OnProjectBuilderProgressChanged(0, "Start verifying project...");
					LogHelper.WriteInfo("Start analyzing project ({0})", 2, baseLinePath);
					this.VerifyProject(baseLinePath);
				}

				// The 20 is added whether or not verification ran. On a full run the total goes 40
				// after creation, 50 after code generation, 70 here and 80 after export, before
				// the final 100.
				this.OnProjectBuilderProgressChanged(20, string.Format("Project {0} verified", this.environment.SuppressVerify ? "not" : string.Empty));

				if (!this.environment.SuppressFileExport && LogHelper.ErrorCount == 0)
				{
					this.OnProjectBuilderProgressChanged(0, "Start exporting project files...");
					this.FileExport(baseLinePath);
				}

				this.OnProjectBuilderProgressChanged(10, string.Format("Project files {0} exported", this.environment.SuppressFileExport ? "not" : string.Empty));
			}
			catch (ProjectVerifyException verifyException)
			{
				LogHelper.WriteError("### Failed to verify project! Reason: {0}", 113, verifyException.Message);
				throw;
			}
			catch (ProjectGeneratorException genException)
			{
				LogHelper.WriteError("### Failed to create project! Reason: {0}", 112, genException.Message);
				throw;
			}
			catch (Exception exception)
			{
				LogHelper.WriteError("### Unexpected error creating project! Reason: {0}", 112, exception.Message);
				throw;
			}
			finally
			{
				// Runs on success and on every rethrown exception, so listeners always see
				// completion. The summary shows warnings as {0}, errors as {1} and seconds as {2}.
				this.ProjectBuilderEndProgress();

				stopwatch.Stop();
				LogHelper.WriteInfo(LogHelper.ErrorCount == 0 ? "Project successfully generated in {2} seconds: {0} Warning(s), {1} Error(s)" : "Project not generated (took {2} seconds): {0} Warning(s), {1} Error(s)", 100, LogHelper.WarningCount, LogHelper.ErrorCount, stopwatch.Elapsed.TotalSeconds);
			}

			return LogHelper.ErrorCount == 0;
		}

		/// <summary>
		/// Works on an existing project at ProjectPath as given, without combining it with
		/// RootPath. Code generation opens the project with update enabled and the configured
		/// controller version. Returns true when the command is off, and otherwise whether
		/// ErrorCount is zero at the end.
		/// </summary>
		public bool ExportProject()
		{
			if (!this.environment.ExportFilesFromProjectCommand)
			{
				return true;
			}

			var stopwatch = new Stopwatch();
			stopwatch.Start();

			LogHelper.WriteInfo("Start export", 12);

			LogHelper.WriteInfo("ProjectGeneratorApp version: {0}", 10, GetAssemblyFileVersion(Assembly.GetEntryAssembly()));
			LogHelper.WriteInfo("ProjectGenerator version: {0}", 11, GetAssemblyFileVersion(Assembly.GetExecutingAssembly()));

			// The option lines are logged only when at least one stage is suppressed; otherwise a
			// single line names the project.
			if (this.environment.SuppressCodeGeneration || this.environment.SuppressFileExport)
			{
				LogHelper.WriteInfo("Export files from project ({0}) with the following options:", 1, this.environment.ProjectPath);
				if (this.environment.SuppressCodeGeneration)
				{
					LogHelper.WriteInfo("...Suppress Code Generation", 1);
				}

				if (this.environment.SuppressFileExport)
				{
					LogHelper.WriteInfo("...Suppress file export", 1);
				}
			}
			else
			{
				LogHelper.WriteInfo("Export files from project ({0}).", 1, this.environment.ProjectPath);
			}

			try
			{
				if (!this.environment.SuppressCodeGeneration && LogHelper.ErrorCount == 0)
				{
					this.GenerateCodeOnProject(this.environment.ProjectPath, true, this.environment.ControllerVersion);
				}

				if (!this.environment.SuppressFileExport && LogHelper.ErrorCount == 0)
				{
					this.OnProjectBuilderProgressChanged(0, "Start exporting project files...");
					// An empty OutputPath exports next to the project file; otherwise the files go
					// under OutputPath.
					if (string.IsNullOrEmpty(this.environment.OutputPath))
					{
						this.FileExport(this.environment.ProjectPath);
					}
					else
					{
						this.FileExport(this.environment.ProjectPath, this.environment.OutputPath);
					}
				}
			}
			catch (ProjectGeneratorException genException)
			{
				LogHelper.WriteError("### Failed to export project files! Reason: {0}", 112, genException.Message);
				throw;
			}
			catch (Exception exception)
			{
				LogHelper.WriteError("### Unexpected error exporting project files! Reason: {0}", 112, exception.Message);
				throw;
			}
			finally
			{
				this.ProjectBuilderEndProgress();

				stopwatch.Stop();

				LogHelper.WriteInfo(LogHelper.ErrorCount == 0 ? "Project successfully generated in {2} seconds: {0} Warning(s), {1} Error(s)" : "Project not generated (took {2} seconds): {0} Warning(s), {1} Error(s)", 100, LogHelper.WarningCount, LogHelper.ErrorCount, stopwatch.Elapsed.TotalSeconds);
			}

			return LogHelper.ErrorCount == 0;
		}

		/// <summary>
		/// A missing project file is logged as an error and returns false without throwing. Errors
		/// from Deploy are not caught here, and reaching the end returns true.
		/// </summary>
		public bool DeployProject()
		{
			if (!this.environment.DeployProjectCommand)
			{
				return true;
			}

			var projectPath = this.GetFullProjectPath();
			if (!File.Exists(projectPath))
			{
				LogHelper.WriteError("### Cannot deploy project '{0}'! File not found!", 500, projectPath);
				return false;
			}

			// Looks up the target device from the IP address before deploying.
			FullDeviceInfo targetDeviceInfo = BelneVel.ProjectGenerator.Implementation.DeployProject.GetTargetDeviceInfo(this.environment.TargetIP);

			var deployProject = new DeployProject(this.ServiceProvider);
			deployProject.Deploy(projectPath, targetDeviceInfo);

			return true;
		}

		public void LogLine(string message)
		{
			LogHelper.WriteInfo(message, 0);
		}

		/// <summary>
		/// Orders actions for execution. Reference-equal actions compare equal and a null sorts
		/// first. Two EtherCAT device actions are first ordered by topology; if that gives 0, the
		/// general keys follow: ExecutionOrder, then mapping type, then Id for two controller
		/// components. Last comes the catalog element in descending order.
		/// </summary>
		internal static int CompareActions(ActionDescription x, ActionDescription y)
		{
			if (x == y)
			{
				return 0;
			}

			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			// Topology ordering applies only when both actions are EtherCAT device actions; a 0
			// result falls through to the general keys.
			if (x is AddEthercatDeviceDTMAction)
			{
				var xa = (AddEthercatDeviceDTMAction)x;
				if (y is AddEthercatDeviceDTMAction)
				{
					var ya = (AddEthercatDeviceDTMAction)y;
					var res = CompareAddEthercatDtmActions(xa, ya);
					if (res != 0)
					{
						return res;
					}
				}
			}

			if (x.ExecutionOrder != y.ExecutionOrder)
			{
				return x.ExecutionOrder.CompareTo(y.ExecutionOrder);
			}

			// The same Mapping reference, including both null, ends the comparison as equal.
			if (x.Mapping == y.Mapping)
			{
				return 0;
			}

			if (x.Mapping.MappingType.CompareTo(y.Mapping.MappingType) != 0)
			{
				return x.Mapping.MappingType.CompareTo(y.Mapping.MappingType);
			}

			// The Id comparison is used only when both actions are controller components;
			// otherwise the catalog element decides.
			var controllerComponentAction = x as AddControllerComponentAction;
			if (controllerComponentAction != null)
			{
				var xCompAction = controllerComponentAction;
				var yCompAction = y as AddControllerComponentAction;
				if (yCompAction != null)
				{
					return string.Compare(xCompAction.Id, yCompAction.Id, StringComparison.Ordinal);
				}
			}

			// y and x are passed in swapped order, so catalog elements sort descending. For
			// example x "A" and y "B" gives Compare("B","A") > 0, so x sorts after y. A mapping
			// that is not an ElementMapping yields null.
			return string.Compare(
				((y.Mapping as ElementMapping)?.CatalogElement),
				((x.Mapping as ElementMapping)?.CatalogElement),
				StringComparison.Ordinal);
		}

		/// <summary>
		/// Both arguments must be non-null. A solution without ISolutionInfoService only logs a
		/// warning. Otherwise each non-empty parameter adds one line, so a barcode alone gives
		/// "Barcode: …" plus a newline, and no parameters give an empty description. The creator
		/// version is set before the metadata is saved.
		/// </summary>
		internal static void SetSolutionMetaDataDescription(ISolution theSolution, [NotNull] IGeneratorEnvironment generatorEnvironment)
		{
			if (theSolution == null)
			{
				throw new ArgumentNullException(nameof(theSolution));
			}

			if (generatorEnvironment == null)
			{
				throw new ArgumentNullException(nameof(generatorEnvironment));
			}

			var snInfo = theSolution as ISolutionInfoService;
			if (snInfo == null)
			{
				LogHelper.WriteWarning("Could not write project description into Solution", 231);
				return;
			}

			var sb = new StringBuilder();

			var barcode = generatorEnvironment.GetParameter("Barcode");
			if (!string.IsNullOrEmpty(barcode))
			{
				sb.AppendLine($"Barcode: {barcode}");
			}

			var materialRobot = generatorEnvironment.GetParameter("MaterialDescriptionRobot");
			if (!string.IsNullOrEmpty(materialRobot))
			{
				sb.AppendLine($"Robot: {materialRobot}");
			}

			var materialController = generatorEnvironment.GetParameter("MaterialDescriptionController");
			if (!string.IsNullOrEmpty(materialController))
			{
				sb.AppendLine($"Cabinet: {materialController}");
			}

			var metadata = snInfo.GetMetadata();
			metadata.Description = sb.ToString();

			SolutionMetadataManager.SetExtendedInfoField(metadata, SolutionMetadataManager.PredefinedFields.CreatorVersion, "1.0.0.0", true);

			metadata.Save();
		}

		/// <summary>
		/// The creator is disposed only if CreateProjectInternal has not already released it.
		/// Output files are deleted before the log closes, so deletion failures still reach the
		/// log.
		/// </summary>
		protected override void OnDisposing()
		{
			base.OnDisposing();

			if (this.projectCreator != null)
			{
				this.projectCreator.Dispose();
				this.projectCreator = null;
			}

			this.DeleteOutputFilesOnError();

			LogHelper.CloseLog();
		}

		/// <summary>
		/// Applies only to actions on the same bus; otherwise returns 0. Distinct, non-zero
		/// priorities sort ascending: 2 against 5 gives -1. Zero counts as no priority. Siblings
		/// compare equal and a root element comes first. If y is an ancestor of x, x sorts after y,
		/// and the reverse also holds. Unrelated items return 0.
		/// </summary>
		private static int CompareAddEthercatDtmActions(AddEthercatDeviceDTMAction xa, AddEthercatDeviceDTMAction ya)
		{
			if (xa.BusName == ya.BusName)
			{
				var xMapping = xa.TopologieItem;
				var yMapping = ya.TopologieItem;

				if (xMapping.TopologyMapping != null
					&& yMapping.TopologyMapping != null
					&& xMapping.TopologyMapping.Priority != yMapping.TopologyMapping.Priority
					&& xMapping.TopologyMapping.Priority != 0
					&& yMapping.TopologyMapping.Priority != 0)
				{
					return xMapping.TopologyMapping.Priority.CompareTo(yMapping.TopologyMapping.Priority);
				}

				if (xMapping.ParentId == yMapping.ParentId)
				{
					return 0;
				}

				if (xMapping.IsRootElement())
				{
					return -1;
				}

				if (yMapping.IsRootElement())
				{
					return 1;
				}

				// The walk starts at the item itself and climbs through GetParent until it reaches
				// null, testing each ParentId against the other item's Id.
				var xParent = xMapping;
				do
				{
					if (xParent.ParentId == yMapping.Id)
					{
						return 1;
					}

					xParent = xParent.GetParent();
				}
				while (xParent != null);

				var yParent = yMapping;
				do
				{
					if (yParent.ParentId == xMapping.Id)
					{
						return -1;
					}

					yParent = yParent.GetParent();
				}
				while (yParent != null);
			}

			return 0;
		}

		/// <summary>
		/// Does nothing when no transformation service is registered. lastMessage is cleared so the
		/// first message of this run is logged. The solution is saved and the cell identifier
		/// filled before GenerateCode is passed to TheApplication.SynchronizeInvoke. Exceptions are
		/// logged rather than rethrown, which raises ErrorCount and skips later stages.
		/// </summary>
		private void CodeGeneration(ISolution solution)
		{
			var transformationService = this.ServiceProvider.GetServiceSafe<ITransformationService>();
			if (transformationService != null)
			{
				try
				{
					this.lastMessage = null;
					transformationService.ProgressChanged += this.OnTransformationServiceProgressChanged;

					solution.Save(); // save solution before code generation

					var atomsServices = this.ServiceProvider.GetServiceSafe<IAtomsServices>();
					if (string.IsNullOrEmpty(atomsServices.TheCell.Identifier))
					{
						// The display name is copied only when no identifier is set.
						atomsServices.TheCell.Identifier = atomsServices.TheCell.DisplayName; //// Cell Identifier name must be set.
					}

					TheApplication.SynchronizeInvoke.Invoke(new Action<ITransformationService>(this.GenerateCode), new object[] { transformationService });
				}
				catch (Exception exception)
				{
					LogHelper.WriteError("### Error during code generation! {0}.", 59, exception.Message);
				}
			}
		}

		/// <summary>
		/// Builds the solution and runs the actions, returning the full project path. An error
		/// logged during creation or metadata returns early, before the try, so OnDisposing
		/// disposes the creator. Otherwise the creator is always disposed and cleared in the
		/// finally block.
		/// </summary>
		private string CreateProjectInternal(IActionListGenerator actionListGenerator, IInputReader inputReader)
		{
			var actionDescriptions = actionListGenerator.GetActionList(inputReader);
			// The ordering is deferred and is re-sorted each time it is enumerated.
			// Enumerable.OrderBy is stable, so actions that CompareActions rates 0 keep the order
			// in which the generator produced them.
			this.orderedActionDescriptions = actionDescriptions.OrderBy(ad => ad, new GComparer<ActionDescription>(CompareActions));

			var projectPath = this.GetFullProjectPath();
			var theSolution = this.projectCreator.CreateProject(projectPath);

			SetSolutionMetaDataDescription(theSolution, this.environment);

			if (LogHelper.ErrorCount > 0)
			{
				return projectPath;
			}

			try
			{
				this.OnProjectBuilderProgressChanged(0, "Start adding components to project");
				// Disabled actions stay in the ordered list that AddDeviceController and the
				// verifier receive, but are not executed here.
				foreach (var actionDescription in this.orderedActionDescriptions.Where(ad => ad.Enabled))
				{
					this.ExecuteActionWithErrorHandling(actionDescription);
				}

				// Controller parameters are set only after every action has run.
				this.projectCreator.SetControllerParametersInFdtProject();
				this.OnProjectBuilderProgressChanged(30, "Components added to project");

				if (this.environment.DeployProjectCommand)
				{
					this.OnProjectBuilderProgressChanged(0, string.Format("Start deploying project to {0}", this.environment.TargetIP));
					FullDeviceInfo targetDeviceInfo = BelneVel.ProjectGenerator.Implementation.DeployProject.GetTargetDeviceInfo(this.environment.TargetIP);
					this.projectCreator.SetTargetDevice(targetDeviceInfo);
				}

				this.OnProjectBuilderProgressChanged(10, string.Format("Project {0}deployed", this.environment.DeployProjectCommand ? string.Empty : "not "));
			}
			finally
			{
				this.projectCreator.Dispose();
				this.projectCreator = null;
			}

			return projectPath;
		}

		/// <summary>
		/// Does nothing when no error was logged or when ForceSave is set. Each recorded path is
		/// deleted as a file, or recursively as a directory. An IOException is logged and the loop
		/// moves on to the next path.
		/// </summary>
		private void DeleteOutputFilesOnError()
		{
			if (LogHelper.ErrorCount == 0)
			{
				return;
			}

			if (this.outputFiles == null || this.environment.ForceSave)
			{
				return;
			}

			foreach (var outputFile in this.outputFiles)
			{
				try
				{
					if (File.Exists(outputFile))
					{
						File.Delete(outputFile);
					}
					else if (Directory.Exists(outputFile))
					{
						Directory.Delete(outputFile, true);
					}
				}
				catch (IOException ioException)
				{
					LogHelper.WriteError("Could not delete {0}: {1}", 1, outputFile, ioException.Message);
				}
			}
		}

		/// <summary>
		/// Dispatches on the runtime type to the matching ProjectCreator method, and the first
		/// match returns. If one action type derives from another, the check that comes earlier
		/// wins. An unknown type throws ArgumentOutOfRangeException, which
		/// ExecuteActionWithErrorHandling does not catch, so it ends the whole run.
		/// </summary>
		private void ExecuteAction([NotNull] ActionDescription actionDescription)
		{
			if (actionDescription == null)
			{
				throw new ArgumentNullException(nameof(actionDescription));
			}

			var setElementParametersAction = actionDescription as SetElementParametersAction;
			if (setElementParametersAction != null)
			{
				this.projectCreator.SetElementParameters(setElementParametersAction);
				return;
			}

			var setNamedDomainObjectPropertyAction = actionDescription as SetNamedDomainObjectPropertyAction;
			if (setNamedDomainObjectPropertyAction != null)
			{
				this.projectCreator.SetNamedDomainObjectProperty(setNamedDomainObjectPropertyAction);
				return;
			}

			var addDeviceControllerAction = actionDescription as AddDeviceControllerAction;
			if (addDeviceControllerAction != null)
			{
				// The controller action also receives the full ordered list, disabled actions
				// included.
				this.projectCreator.AddDeviceController(addDeviceControllerAction, this.orderedActionDescriptions);
				return;
			}

			var addKinematicMachineAction = actionDescription as AddKinematicMachineAction;
			if (addKinematicMachineAction != null)
			{
				this.projectCreator.AddKinematicMachine(addKinematicMachineAction);
				return;
			}

			var addEthercatComDtmAction = actionDescription as AddEthercatComDTMAction;
			if (addEthercatComDtmAction != null)
			{
				this.projectCreator.AddEthercatComDTM(addEthercatComDtmAction);
				return;
			}

			var addComDtmAction = actionDescription as AddComDTMAction;
			if (addComDtmAction != null)
			{
				this.projectCreator.AddComDTM(addComDtmAction);
				return;
			}

			var addEthercatDtmAction = actionDescription as AddEthercatDeviceDTMAction;
			if (addEthercatDtmAction != null)
			{
				this.projectCreator.AddEthercatDTM(addEthercatDtmAction);
				return;
			}

			var setEthercatDtmParametersAction = actionDescription as SetEthercatDTMParametersAction;
			if (setEthercatDtmParametersAction != null)
			{
				this.projectCreator.SetEthercatDTMParameter(setEthercatDtmParametersAction);
				return;
			}

			var addControllerComponentAction = actionDescription as AddControllerComponentAction;
			if (addControllerComponentAction != null)
			{
				this.projectCreator.AddControllerComponent(addControllerComponentAction);
				return;
			}

			var completeProjectAction = actionDescription as CompleteProjectAction;
			if (completeProjectAction != null)
			{
				this.projectCreator.CompleteProject(completeProjectAction);
				return;
			}

			var registerOptionAction = actionDescription as RegisterOptionAction;
			if (registerOptionAction != null)
			{
				this.projectCreator.RegisterOption(registerOptionAction);
				return;
			}

			var setSafetyParametersAction = actionDescription as SetSafetyParametersAction;
			if (setSafetyParametersAction != null)
			{
				this.projectCreator.SetSafetyParameters(setSafetyParametersAction);
				return;
			}

			var setProfinetComDtmParametersAction = actionDescription as SetProfinetComDtmParametersAction;
			if (setProfinetComDtmParametersAction != null)
			{
				this.projectCreator.SetProfinetComDtmParameters(setProfinetComDtmParametersAction);
				return;
			}

			var setEthernetIpComDtmParametersAction = actionDescription as SetEthernetIpComDtmParametersAction;
			if (setEthernetIpComDtmParametersAction != null)
			{
				this.projectCreator.SetEthernetIpComDtmParameters(setEthernetIpComDtmParametersAction);
				return;
			}

			var setFsoeSafetyParametersAction = actionDescription as SetFsoeSafetyParametersAction;
			if (setFsoeSafetyParametersAction != null)
			{
				this.projectCreator.SetFsoeSafetyParameters(setFsoeSafetyParametersAction);
				return;
			}

			var addExternalFileAction = actionDescription as AddExternalFileAction;
			if (addExternalFileAction != null)
			{
				this.projectCreator.AddExternalFile(addExternalFileAction);
				return;
			}

			throw new ArgumentOutOfRangeException(nameof(actionDescription), string.Format("The action can not be executed! The type {0} is unknown!", actionDescription.GetType()));
		}

		/// <summary>
		/// Only a ProjectGeneratorException is caught. It is logged as an error and the loop goes
		/// on, while any other exception stops the remaining actions.
		/// </summary>
		private void ExecuteActionWithErrorHandling(ActionDescription actionDescription)
		{
			try
			{
				LogHelper.WriteLog("Try execute {0}", 10, TraceEventType.Verbose, actionDescription);

				this.ExecuteAction(actionDescription);

				LogHelper.WriteInfo("Successfully execute {0}", 10, actionDescription);
			}
			catch (ProjectGeneratorException genException)
			{
				LogHelper.WriteError("### Failed to execute {0}! Reason:{1}", 11, actionDescription, genException.Message);
			}
		}

		/// <summary>
		/// Exports into the directory that holds the project file. For example, root/p/Cell.ext
		/// exports under root/p/Cell.
		/// </summary>
		private void FileExport(string projectPath)
		{
			if (projectPath == null)
			{
				throw new ArgumentNullException(nameof(projectPath));
			}

			var outPath = Path.GetDirectoryName(projectPath);

			this.FileExport(projectPath, outPath);
		}

		/// <summary>
		/// The target is a folder named after the project file without its extension. It is
		/// recorded in outputFiles before exporting, so a failed run removes partial output.
		/// Failures are logged, and the solution is closed only in that case.
		/// </summary>
		private void FileExport([NotNull] string projectPath, string outPath)
		{
			if (projectPath == null)
			{
				throw new ArgumentNullException(nameof(projectPath));
			}

			if (outPath == null)
			{
				throw new ArgumentNullException(nameof(outPath));
			}

			var projectName = Path.GetFileNameWithoutExtension(projectPath);
			if (projectName == null)
			{
				throw new ArgumentException("Invalid project name!", nameof(projectPath));
			}

			var projectOutPath = Path.Combine(outPath, projectName);
			this.outputFiles.Add(projectOutPath);

			var export = new FileExporter(this.ServiceProvider);

			ISolution theSolution = this.OpenSolution(projectPath, true);
			try
			{
				export.ExportAllFiles(projectOutPath);
				// Saves only when the export changed the solution.
				if (theSolution.IsDirty)
				{
					theSolution.Save();
				}
			}
			catch (Exception exception)
			{
				LogHelper.WriteError("### Failed to export project files! Reason: {0}", 112, exception.Message);
				if (theSolution != null)
				{
					theSolution.Close();
				}
			}
		}

		/// <summary>
		/// Called through SynchronizeInvoke. Errors are logged, and the progress handler is always
		/// unsubscribed so later runs do not log twice.
		/// </summary>
		private void GenerateCode(ITransformationService transformationService)
		{
			try
			{
				LogHelper.WriteInfo("Start CodeGeneration ...", 50);
				transformationService.TransformProject();
			}
			catch (Exception exception)
			{
				LogHelper.WriteError("### Error during code generation! {0}.", 59, exception.Message);
			}
			finally
			{
				transformationService.ProgressChanged -= this.OnTransformationServiceProgressChanged;
			}
		}

		/// <summary>
		/// A null solution, which means the update failed, logs an error and returns without adding
		/// progress. When a controller version is given, it is written to every device controller
		/// and saved before code generation. The solution is always closed.
		/// </summary>
		private void GenerateCodeOnProject(string projectPath, bool update = false, string controllerVersion = null)
		{
			ISolution solution = this.OpenSolution(projectPath, update);
			if (solution == null)
			{
				LogHelper.WriteError("### Could not update project '{0}'!", 1000, projectPath);
				return;
			}

			this.OnProjectBuilderProgressChanged(0, "Start code generation");

			try
			{
				if (string.IsNullOrEmpty(controllerVersion) == false)
				{
					foreach (IDeviceController deviceController in this.ServiceProvider.GetServiceSafe<IAtomsServices>().TheCell.DeviceControllers)
					{
						deviceController.FirmwareVersion = controllerVersion;
					}

					solution.Save();
				}

				this.CodeGeneration(solution);
				solution.Save();
			}
			finally
			{
				solution.Close();
			}

			this.OnProjectBuilderProgressChanged(10, "Code generated.");
		}

		/// <summary>
		/// Returns fallback text when the assembly is null, as Assembly.GetEntryAssembly can be.
		/// </summary>
		private string GetAssemblyFileVersion(Assembly assembly)
		{
			string versionInfo = "File version not available.";
			if (assembly != null)
			{
				versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion.ToString(CultureInfo.InvariantCulture);
			}

			return versionInfo;
		}

		/// <summary>
		/// Path.Combine ignores RootPath when ProjectPath is already rooted.
		/// </summary>
		private string GetFullProjectPath()
		{
			return Path.Combine(this.environment.RootPath, this.environment.ProjectPath);
		}

		/// <summary>
		/// Resolves the action list generator and a reader chosen by a fixed name. A missing reader
		/// throws ServiceNotFoundException.
		/// </summary>
		private IActionListGenerator InitializeServices(out IInputReader inputReader)
		{
			IActionListGenerator actionListGenerator = this.ServiceProvider.GetServiceSafe<IActionListGenerator>();
			var inputServices = this.ServiceProvider.GetServiceSafe<IInputReaderProvider>();

			if (this.environment == null)
			{
				throw new InvalidOperationException("The environment is not initialized!");
			}

			inputReader = inputServices.GetReader("SAP");

			if (inputReader == null)
			{
				throw new ServiceNotFoundException("Service SAPInputReader not found!");
			}

			return actionListGenerator;
		}

		/// <summary>
		/// Adds the increment to the running total and passes the message as UserState.
		/// </summary>
		private void OnProjectBuilderProgressChanged(int percentage, string message = null)
		{
			this.progressPercentage += percentage;
			var p = new ProgressChangedEventArgs(this.progressPercentage, message);
			if (this.ProgressChanged != null)
			{
				this.ProgressChanged(this, p);
			}
		}

		/// <summary>
		/// Skips empty messages and repeats of the last one, so "A", "A", "B" logs A and B. A
		/// UserState that is not a CodeGenerationProgressInfo logs only the percentage.
		/// </summary>
		private void OnTransformationServiceProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			var progressInfo = e.UserState as CodeGenerationProgressInfo;
			if (progressInfo != null)
			{
				if (string.IsNullOrEmpty(progressInfo.Message) || progressInfo.Message == this.lastMessage)
				{
					return;
				}

				this.lastMessage = progressInfo.Message;
				LogHelper.WriteInfo("   CodeGeneration: {0} - {1}%", 55, progressInfo.Message, e.ProgressPercentage);
			}
			else
			{
				LogHelper.WriteInfo("   CodeGeneration: {0}%", 55, e.ProgressPercentage);
			}
		}

		/// <summary>
		/// With update set, the project is upgraded first if needed; a failed or throwing update
		/// returns null. Otherwise the object store's shared solution is opened and validated, and
		/// missing catalogs are loaded if that command exists.
		/// </summary>
		private ISolution OpenSolution(string projectPath, bool update = false)
		{
			IUpdateManager updateManager = update ? this.ServiceProvider.GetServiceSafe<IUpdateManager>() : null;
			IAtomsServices atomsServices = this.ServiceProvider.GetServiceSafe<IAtomsServices>();

			ICommandProvider commands = this.ServiceProvider.GetServiceSafe<ICommandProvider>();
			ILoadMissingCatalogsCommand loadCatalogsCommand = commands.GetCommand<ILoadMissingCatalogsCommand>();

			IObjectStore objectStore = atomsServices.ObjectStore;

			if (update)
			{
				if (updateManager.ProjectNeedsUpdate(projectPath))
				{
					UpdateResult updateResult;
					try
					{
						updateResult = updateManager.UpdateProject(projectPath, false, false);
					}
					catch (Exception exception)
					{
						LogHelper.WriteError("### Unexpected error updating project! Reason: {0}", 1000, exception.Message);
						updateResult = UpdateResult.Failed;
					}

					if (updateResult != UpdateResult.Succeeded)
					{
						return null;
					}

					LogHelper.WriteInfo("Successfully updated project.", 1001);
				}
			}

			objectStore.Solution.Open(projectPath);
			objectStore.Validate(true);

			if (loadCatalogsCommand != null)
			{
				loadCatalogsCommand.Execute(objectStore.Solution);
			}

			return objectStore.Solution;
		}

		/// <summary>
		/// Always reports 100 regardless of the running total, and leaves progressPercentage
		/// unchanged.
		/// </summary>
		private void ProjectBuilderEndProgress()
		{
			var p = new ProgressChangedEventArgs(100, null);
			if (this.ProgressChanged != null)
			{
				this.ProgressChanged(this, p);
			}
		}

		/// <summary>
		/// Relies on orderedActionDescriptions set by CreateProjectInternal, and checks the saved
		/// project against those actions.
		/// </summary>
		private void VerifyProject(string projectPath)
		{
			var verifier = new ProjectVerifier(this.orderedActionDescriptions, this.ServiceProvider, this.environment);
			verifier.StartAnalyse(projectPath);
		}

		#region Fields

		private readonly IGeneratorEnvironment environment;
		/// <summary>
		/// Paths removed by DeleteOutputFilesOnError when the run ends with errors.
		/// </summary>
		private readonly IList<string> outputFiles = new List<string>();
		/// <summary>
		/// Last code-generation message logged, used to skip repeats.
		/// </summary>
		private string lastMessage;
		/// <summary>
		/// Set by CreateProjectInternal and read by ExecuteAction and VerifyProject.
		/// </summary>
		private IOrderedEnumerable<ActionDescription> orderedActionDescriptions;
		/// <summary>
		/// Running total of progress reported through ProgressChanged.
		/// </summary>
		private int progressPercentage;
		/// <summary>
		/// Cleared after CreateProjectInternal disposes it.
		/// </summary>
		private ProjectCreator projectCreator;

		#endregion
	}
}
