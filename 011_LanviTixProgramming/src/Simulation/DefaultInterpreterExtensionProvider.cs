/*
 * Supplies, for each simulated component, the interpreter and controller extensions that connect
 * its KRL executor to the simulation. A component without a KRL executor gets no extensions. Both
 * public methods look up the executor first and then yield extensions lazily, so nothing is built
 * until the caller enumerates the result. The lazy services are resolved only when an extension
 * that needs them is created. Robo team extensions are cached per team in a dictionary that all
 * calls share, so components of one team receive the same instance until it reports itself
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.RoboTeam;
using BelneVel.KrlController;
using BelneVel.KrlController.Extensions;
using TelveVo.Create3D;
using Application = System.Windows.Application;

namespace LanviTix.Programming.Simulation
{
	[Export(typeof(IInterpreterExtensionProvider))]
	public class DefaultInterpreterExtensionProvider : IInterpreterExtensionProvider
	{
		private readonly IApplication application;
		private readonly Lazy<IDebugManager> debugManager;
		/// <summary>
		/// Keyed by team. An entry is overwritten when its extension reports Disposed, and entries
		/// are never removed.
		/// </summary>
		private readonly Dictionary<IRoboTeam, RoboTeamExtension> roboTeams = new Dictionary<IRoboTeam, RoboTeamExtension>();
		private readonly Lazy<IMessageService> messageService;
		private readonly Lazy<ISimulationControl> simulationControl;

		[ImportingConstructor]
		public DefaultInterpreterExtensionProvider(IApplication application, Lazy<IDebugManager> debugManager, Lazy<IMessageService> messageService,
			Lazy<ISimulationControl> simulationControl)
		{
			this.application = application;
			this.debugManager = debugManager;
			this.messageService = messageService;
			this.simulationControl = simulationControl;
		}

		/// <summary>
		/// As an iterator, this method does not look up the executor when called, only on first
		/// enumeration. Later extensions are created only as far as the caller enumerates.
		/// </summary>
		public IEnumerable<IKrlInterpreterExtension> GetInterpreterExtensions(ISimComponent component)
		{
			IKrlRobotExecutor krlExecutor = component.GetKrlExecutor();
			if (krlExecutor == null)
				yield break;

			yield return new LanviTixCommentProcessorExtension(application, component, messageService.Value);
			yield return new SimulationEnvironmentExtension("@IsSimulationEnvironment", new[] {"@IsLanviTix"});
			// Application.Current.Dispatcher is read at enumeration time, so enumerating requires
			// a running WPF application.
			yield return new LanviTixSetToolBaseDataExtension(krlExecutor.OriginalExecutor.Controller, Application.Current.Dispatcher);
			// Trace data recording is opt-in through the program manager's simulation
			// configuration. Without it, the debug manager is never resolved.
			if (krlExecutor.ProgramManager.SimulationConfiguration.TraceDataRecording)
				yield return new LanviTixTraceDataExtension(debugManager.Value.GetRobotDebugScope(component), messageService.Value);

			yield return new LanviTixExecutingStatementUpdater(krlExecutor);
			yield return new LanviTixInterpreterExecutionExtension(application.Simulation, simulationControl.Value, Application.Current.Dispatcher);
		}

		public IEnumerable<IKrlControllerExtension> GetControllerExtensions(ISimComponent component)
		{
			IKrlRobotExecutor krlExecutor = component.GetKrlExecutor();
			if (krlExecutor == null)
				yield break;

			yield return new SimulationSignalExtension(krlExecutor.OriginalExecutor.DigitalInputSignals, krlExecutor.OriginalExecutor.DigitalOutputSignals,
				simulationControl.Value, Application.Current.Dispatcher);
			// Added only when the component has a boolean signal map behavior named
			// FastMeasurement.
			IBooleanSignalMap fastMeasurementSignalMap = GetFastMeasurementSignalMap(component);
			if (fastMeasurementSignalMap != null)
				yield return new LanviTixFastMeasurementExtension(fastMeasurementSignalMap);

			// Online simulations get no robo team extension. Otherwise the cached per-team
			// instance is returned.
			IKrlControllerExtension roboTeamExtension = krlExecutor.IsOnlineSimulation() ? null : GetRoboTeamExtension(component);
			if (roboTeamExtension != null)
				yield return roboTeamExtension;
		}

		private static IBooleanSignalMap GetFastMeasurementSignalMap(ISimComponent simComponent)
		{
			if (!simComponent.IsValid)
				return null;

			// The name comparison ignores case. If several maps match, the first in behavior order
			// wins.
			return simComponent.Behaviors.OfType<IBooleanSignalMap>()
				.FirstOrDefault(map => "FastMeasurement".Equals(map.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		private IKrlControllerExtension GetRoboTeamExtension(ISimComponent component)
		{
			if (!component.IsValid)
				return null;

			IRoboTeam roboTeam = component.GetRoboTeam();
			if (roboTeam == null)
				return null;

			// A missing or disposed entry is replaced by a new extension. Two valid components of
			// the same team therefore share one instance until it is disposed.
			if (!roboTeams.TryGetValue(roboTeam, out RoboTeamExtension roboTeamExtension) || roboTeamExtension.Disposed)
			{
				roboTeamExtension = new RoboTeamExtension();
				roboTeams[roboTeam] = roboTeamExtension;
			}

			return roboTeamExtension;
		}
	}
}
