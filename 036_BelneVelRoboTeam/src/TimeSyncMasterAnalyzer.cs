/*
 * Warns on a cell when more than one of its controllers acts as a time-sync master outside any
 * robot network. A controller counts only if it supports the advanced time-sync features, its
 * IsMaster and TimeSyncEnabled settings are both true, and it has no network. Each such controller
 * gets a solution that selects it and opens its additional settings editor through a command
 * looked up by name.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.RoboTeam.CodeGeneration.Helper;

namespace BelneVel.RoboTeam
{
	public class TimeSyncMasterAnalyzer : AnalyzerBase<ICell>
	{
		private readonly ISyritiaCommandManager commandManager;
		private readonly IUIFramework2 uiFramework;
		private const string PropertyPathIsMaster = "TimeSyncSettings/IsMaster";
		private const string PropertyPathTimeSyncEnabled = "TimeSyncSettings/TimeSyncEnabled";

		[InjectionConstructor]
		public TimeSyncMasterAnalyzer(ISyritiaCommandManager commandManager, IUIFramework2 uiFramework)
		{
			this.commandManager = commandManager;
			this.uiFramework = uiFramework;
		}

		public override IEnumerable<AnalyzerResult> Analyze(ICell cell)
		{
			foreach (AnalyzerResult result in Analyze(cell.DeviceControllers))
			{
				yield return result;
			}
		}

		protected CommandInfo GetCommandInfo(string commandName)
		{
			return commandManager.GetCommandInfo(commandName);
		}

		/// <summary>
		/// Settings that are missing read as false, so controllers without them never count.
		/// </summary>
		private IEnumerable<AnalyzerResult> Analyze(IEnumerable<IDeviceController> controllers)
		{
			List<IDeviceController> masterControllersInvalid = new List<IDeviceController>();
			foreach (IDeviceController controller in controllers)
			{
				if (controller.AreAdvancedTimeSyncFeaturesSupported()
					&& controller.PropertiesRoot.GetValue(PropertyPathIsMaster, false)
					&& controller.PropertiesRoot.GetValue(PropertyPathTimeSyncEnabled, false)
					&& controller.Network == null)
				{
					masterControllersInvalid.Add(controller);
				}
			}

			// A single such master passes, and two give one warning with two solutions, one per
			// controller.
			if (masterControllersInvalid.Count > 1)
			{
				yield return AnalyzerResult.Warning(this, GetType().FullName, Properties.Resources.TimeSyncMasterIsNotUnique,
					masterControllersInvalid.Select(master => new Solution(string.Format(Properties.Resources.OpenDeviceControllerSettings, master.DisplayName), OpenAdditionalControllerSettings, master)));
			}
		}

		/// <summary>
		/// Returns false on every path, including after the settings editor has been opened.
		/// </summary>
		private bool OpenAdditionalControllerSettings(object controller)
		{
			IDeviceController deviceController = controller as IDeviceController;
			if (deviceController == null)
			{
				return false;
			}

			CommandInfo commandInfo = GetCommandInfo("BelneVel.MadaConfig.AdditionalSettingsComponent.OpenAdditionalSettingsEditor");
			uiFramework.SelectedObject = deviceController;
			commandInfo.Command.Execute(this, deviceController);
			return false;
		}
	}
}
