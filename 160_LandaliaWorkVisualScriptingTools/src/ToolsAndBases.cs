/*
 * Implements the IToolsAndBases scripting API for one device controller, exported to scripts and
 * reachable through the toolBase extension. Counts and reset flags pass straight through to the
 * tool-base management service. Lookups search the service's tool or base references by index or
 * display name and wrap each match in a new ScriptingTool or ScriptingBase that shares this
 * container and service. Creation first finds the controller's robot, then converts the scripting
 * values and asks the service for a new reference. The path-based Import overloads check that the
 * files exist, load them as file models, validate them and run a forced back-to-model import.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.DomainObjects;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.ToolsAndBases.ScriptingObjects;
using BelneVel.Atoms.PhysicalObject;
using JetBrains.Annotations;
using BelneVel.CodeGeneration;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Krl.CodeGeneration;
using BelneVel.ToolBaseManagement.BackToModel;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using BelneVel.ToolBaseManagement.FileHandling.CustomDat;
using Landalia.WorkVisual.ScriptingComponent.Extensions;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
	/// <summary>
	/// ScriptExtension points at Extensions, whose methods resolve IToolsAndBases from the
	/// controller's container.
	/// </summary>
	[ScriptExport(typeof(IToolsAndBases))]
	[ScriptExtension(typeof(Extensions), ExtensionName = "toolBase")]
	[EmbeddedDocumentation("Landalia.WorkVisual.Scripting.ToolsAndBases.doc.*", Priority = 30000)]
	public class ToolsAndBases : ScriptingObject, IToolsAndBases
	{
		private readonly IDeviceController deviceController;
		private readonly IToolBaseManagement toolBaseManagement;
		private readonly IFileModelWrapperProvider fileModelProvider;

		/// <summary>
		/// The service and the provider come from the container; Extensions.GetToolsAndBases
		/// registers the device controller and the IFileModelWrapperProvider factory before
		/// resolving.
		/// </summary>
		public ToolsAndBases([NotNull] IContainer container, IDeviceController deviceController,
			IToolBaseManagement toolBaseManagement, [NotNull] IFileModelWrapperProvider fileModelProvider)
			: base(container, deviceController)
		{
			if (deviceController == null)
				throw new System.ArgumentNullException("deviceController");

			if (toolBaseManagement == null)
				throw new System.ArgumentNullException("toolBaseManagement");

			if (fileModelProvider == null)
				throw new System.ArgumentNullException("fileModelProvider");

			this.deviceController   = deviceController;
			this.toolBaseManagement = toolBaseManagement;
			this.fileModelProvider  = fileModelProvider;
		}

		public int NumberOfBases
		{
			get => toolBaseManagement.GetBasesCount(deviceController);
			set
			{
				// An equal count returns before any transaction is opened.
				if (NumberOfBases == value) return;

				using (var trans = new OsTrans(deviceController, "BasesCount"))
				{
					toolBaseManagement.SetBasesCount(deviceController, value);
					// EndUpdate is reached only if SetBasesCount returns; on an exception the
					// transaction is disposed without it.
					trans.EndUpdate();
				}
			}
		}

		public int NumberOfTools
		{
			get => toolBaseManagement.GetToolsCount(deviceController);
			set
			{
				// Same pattern as NumberOfBases, with its own transaction name.
				if (NumberOfTools == value) return;

				using (var trans = new OsTrans(deviceController, "ToolsCount"))
				{
					toolBaseManagement.SetToolsCount(deviceController, value);
					trans.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Held on the toolBaseManagement service rather than on deviceController, and set without
		/// a transaction.
		/// </summary>
		public bool IsMessageSuppressedOnToolBaseReset
		{
			get => toolBaseManagement.IsMessageSuppressedOnToolBaseReset;
			set => toolBaseManagement.IsMessageSuppressedOnToolBaseReset = value;
		}

		public bool IsCodeCompletionEnabledOnToolBaseReset
		{
			get => toolBaseManagement.IsCodeCompletionEnabledOnToolBaseReset;
			set => toolBaseManagement.IsCodeCompletionEnabledOnToolBaseReset = value;
		}

		public IScriptingBase GetBase(string name)
		{
			// FirstOrDefault takes the first match in the service's order, so when two bases share
			// a display name only one of them can be reached by name; no match returns null.
			var reference = toolBaseManagement.GetBases(deviceController)
				.FirstOrDefault(t => t.DisplayName == name);
			if (reference == null)
				return null;

			// Every call builds a new wrapper, so two lookups of one base give different objects
			// over the same reference.
			return new ScriptingObjects.ScriptingBase(Container, reference, toolBaseManagement);
		}

		public IScriptingBase GetBase(int baseIndex)
		{
			var reference = toolBaseManagement.GetBases(deviceController)
				.FirstOrDefault(t => t.Index == baseIndex);
			if (reference == null)
				return null;

			return new ScriptingObjects.ScriptingBase(Container, reference, toolBaseManagement);
		}

    /// <summary>
    /// Import $config.dat file with tool and base configuration to controller
    /// </summary>
    public void Import()
		{
      // Takes no path from the caller, unlike the overloads below, which check their files first.
      toolBaseManagement.ImportToolsBasesFromConfigFile(deviceController, true);
		}

    /// <summary>
    /// Import $config.dat file from absolute path.
    /// </summary>
    /// <param name="path">Absolute path to $config.dat file.</param>
    /// <exception cref="System.ArgumentException">The parameter path is null, whitespace, or an invalid;</exception>
    /// <exception cref="System.IO.FileNotFoundException">File does not exist.</exception>
    public void Import([NotNull] string path)
    {
      // Null, empty and whitespace-only paths fail before the file system is touched.
      if(string.IsNullOrWhiteSpace(path)) throw new System.ArgumentException("Value cannot be null or whitespace.", nameof(path));

      if(!System.IO.File.Exists(path)) throw new System.IO.FileNotFoundException("Could not find $config.dat file for import", path);

      // Created before the file is read, but run only once the file has passed IsValid.
      var backToModel = new BackToModelLogic(Container);

      var configDatModel = fileModelProvider.GetFileModel<KrlModuleModelWrapper>(path, true, true);
      var configDat = new ConfigDatImplementation(configDatModel as IKrlDatModel);

      if (!configDat.IsValid()) throw new System.InvalidOperationException("The loaded $config.dat file is not recognized as valid.");

      // No custom file is given here, and the file is validated before the forced import.
      backToModel.Run(deviceController, configDat, customDat: null, forceImport : true);
    }

    /// <summary>
    /// Import $config.dat and $custom.dat file from absolute paths.
    /// </summary>
    /// <param name="configDatPath">Absolute path to $config.dat file.</param>
    /// <param name="customDatPath">Absolute path to $custom.dat file.</param>
    /// <exception cref="System.ArgumentException">The parameter path is null, whitespace, or an invalid;</exception>
    /// <exception cref="System.IO.FileNotFoundException">File does not exist.</exception>
    /// <exception cref="System.InvalidOperationException">Import of a valid file failed.</exception>
    public void Import([NotNull] string configDatPath, [NotNull] string customDatPath)
    {
      // Both paths are checked for blanks before either is checked for existence, so a blank
      // custom path is reported even when the config file is missing.
      if (string.IsNullOrWhiteSpace(configDatPath)) throw new System.ArgumentException("Value cannot be null or whitespace.", nameof(configDatPath));
      if (string.IsNullOrWhiteSpace(customDatPath)) throw new System.ArgumentException("Value cannot be null or whitespace.", nameof(customDatPath));

      if (!System.IO.File.Exists(configDatPath)) throw new System.IO.FileNotFoundException("Could not find $config.dat file for import", configDatPath);
      if (!System.IO.File.Exists(customDatPath)) throw new System.IO.FileNotFoundException("Could not find $custom.dat file for import", customDatPath);

      var backToModel = new BackToModelLogic(Container);

      var configDatModel = fileModelProvider.GetFileModel<KrlModuleModelWrapper>(configDatPath, true, true);
      var configDat = new ConfigDatImplementation(configDatModel as IKrlDatModel);
      // The config file is validated before the custom file is loaded, so an invalid config file
      // throws without the custom one being read.
      if (!configDat.IsValid()) throw new System.InvalidOperationException("The loaded $config.dat file is not recognized as valid.");

      var customDatModel = fileModelProvider.GetFileModel<KrlModuleModelWrapper>(customDatPath, true, true);
      var customDat = new CustomDatImplementation(customDatModel as IKrlDatModel);
      if(!customDat.IsValid()) throw new System.InvalidOperationException("The loaded $custom.dat file is not recognized as valid.");

      // Unlike the single-path overload, the validated custom file is passed as well.
      backToModel.Run(deviceController, configDat, customDat, forceImport : true);
    }

    public IScriptingTool GetTool(int toolIndex)
		{
			// Returns null, not an exception, when no tool has toolIndex.
			var reference = toolBaseManagement.GetTools(deviceController)
				.FirstOrDefault(t => t.Index == toolIndex);
			if (reference == null)
				return null;

			return new ScriptingObjects.ScriptingTool(Container, reference, toolBaseManagement);
		}

		public IScriptingTool GetTool(string name)
		{
			var reference = toolBaseManagement.GetTools(deviceController)
				.FirstOrDefault(t => t.DisplayName == name);
			if (reference == null)
				return null;

			return new ScriptingObjects.ScriptingTool(Container, reference, toolBaseManagement);
		}

		public IScriptingTool CreateTool(int toolIndex, string name)
		{
			// First step of the default chain: a Zero frame and Default load data here, then
			// ScriptingLoadDataCheck.Empty in the next overload, so CreateTool(1, "T") ends in the
			// full overload with those three values.
			return CreateTool(toolIndex, name, ScriptingFrame.Zero, ScriptingLoadData.Default);
		}

		public IScriptingTool CreateTool(int toolIndex, string name, ScriptingFrame frame, ScriptingLoadData loadData)
		{
			return CreateTool(toolIndex, name, frame, loadData, ScriptingLoadDataCheck.Empty);
		}

		public IScriptingTool CreateTool(int toolIndex, string name, ScriptingFrame frame, ScriptingLoadData loadData, ScriptingLoadDataCheck loadDataCheck)
		{
			// Throws ScriptException when the controller has no robot, before anything is
			// converted or created.
			var robot = EnsureRobot();
			// All three values are converted before the service is called, so an undefined
			// reaction in loadDataCheck throws ArgumentOutOfRangeException from ToLdcMode and no
			// tool is created.
			var tcpReference = toolBaseManagement.CreateTool(robot, toolIndex, name, frame.ToFrame(), loadData.ToLoadData(), loadDataCheck.ToLdc());

			return new ScriptingTool(Container, tcpReference, toolBaseManagement);
		}

		public IScriptingBase CreateBase(int baseIndex, string name)
		{
			// Defaults the frame to ScriptingFrame.Zero; bases take no load data.
			return CreateBase(baseIndex, name, ScriptingFrame.Zero);
		}

		public IScriptingBase CreateBase(int baseIndex, string name, ScriptingFrame frame)
		{
			var robot = EnsureRobot();
			var frameReference = toolBaseManagement.CreateBase(robot, baseIndex, name, frame.ToFrame());

			return new ScriptingObjects.ScriptingBase(Container, frameReference, toolBaseManagement);
		}

		public IEnumerable<IScriptingBase> GetBases()
		{
			// Because this is an iterator, the service is queried only when the result is
			// enumerated and again on each enumeration, so every pass reflects the current bases,
			// sorted by ascending Index.
			foreach (var baseRef in toolBaseManagement.GetBases(deviceController)
				.OrderBy(b => b.Index))
				yield return new ScriptingObjects.ScriptingBase(Container, baseRef, toolBaseManagement);
		}

		public IEnumerable<IScriptingTool> GetTools()
		{
			// Same deferred, index-ordered enumeration as GetBases, yielding a new ScriptingTool
			// for each reference.
			foreach (var toolRef in toolBaseManagement.GetTools(deviceController)
				.OrderBy(t => t.Index))
				yield return new ScriptingObjects.ScriptingTool(Container, toolRef, toolBaseManagement);
		}

		private IKinematicMachine EnsureRobot()
		{
			// Takes the first active device that is a kinematic machine with IsRobot set; other
			// kinematic devices are skipped.
			var robot = deviceController.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(x => x.IsRobot);
			if (robot == null)
				throw new ScriptException($"The controller {deviceController.DisplayName} does not contain a robot");
			return robot;
		}
	}
}
