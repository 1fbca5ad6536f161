namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Syritia.ObjectStore;
	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.KinematicMachine;
	using BelneVel.AtomsServices;
	using BelneVel.MadaConfiguration.Interfaces;
	using BelneVel.MadaConfiguration.FileGenerators;
	using BelneVel.ProjectAnalysis.Analyzers;
	using BelneVel.ProjectAnalysis.Contracts;
	using BelneVel.ProjectAnalysis.Ioc;
	using BelneVel.MadaConfiguration.WorkVisual.Properties;

	/// <summary>
	/// Analyzer for usage of more than one machine in a controller.
	/// If such a usage is found a solution for removing machines is returned by this analyzer.
	/// </summary>
	public class MultiMachineAnalyzer : AnalyzerBase<IDeviceController>
	{
		/// <summary>
		/// The <see cref="IMadaServicesFactory"/>.
		/// </summary>
		private readonly IMadaServicesFactory madaServicesFactory;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiMachineAnalyzer"/> class.
		/// </summary>
		/// <param name="madaServicesFactory">The <see cref="IMadaServicesFactory"/>.</param>
		[InjectionConstructor]
		public MultiMachineAnalyzer(IMadaServicesFactory madaServicesFactory)
		{
			this.madaServicesFactory = madaServicesFactory;
		}

		/// <summary>
		/// Analyzes the specified <see cref="IDeviceController"/>, and returns one or more found <see cref="AnalyzerResult"/>s.
		/// </summary>
		/// <param name="controller">The <see cref="IDeviceController"/> to analyze.</param>
		/// <returns>Found <see cref="AnalyzerResult"/>s.</returns>
		public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
		{
			// Only controllers for which IsKrc83OrHigher is true are checked.
			var controllerVerification = new MadaControllerVerification(this.madaServicesFactory.GetMadaServices(controller), controller);

			if (!controllerVerification.IsKrc83OrHigher)
			{
				yield break;
			}

			// If more than one robot is present, no other analysis of robots can lead to a valid order, so we need that information first
			if (controllerVerification.HasMoreThanOneRobot())
			{
				// This is an else-if chain, so a controller gets at most one result, and the first
				// matching check wins. Reordering these checks changes which error appears.
				yield return AnalyzerResult.Error(this, controller.DefaultName() + "#MultiRobots", Resources.MultiRobotsMessage, GetRemoveMachineSolutions(controllerVerification.Robots));
			}
			else if (controllerVerification.HasKrcKinematicsOnInvalidPosition())
			{
				if (controllerVerification.IsReorderInvalidKrcKinematicsPossible())
				{
					// The reorder solution is listed ahead of the per-machine removal solutions.
					var solutions = new List<Solution>
					{
						this.GetReorderKinematicsSolution(controller)
					};
					solutions.AddRange(GetRemoveMachineSolutions(controllerVerification.ExternalKinematics));
					yield return AnalyzerResult.Error(this, controller.DefaultName() + "#MultiMachinesWithReorder", Resources.MultiKrcMachinesMessage, solutions.ToArray());
				}
				else
				{
					yield return
						AnalyzerResult.Error(
							this,
							controller.DefaultName() + "#MultiMachines",
							Resources.MultiMachinesMessage,
							GetRemoveMachineSolutions(controllerVerification.ExternalKinematics));
				}
			}
			else if (controllerVerification.HasKrcNodeOnInvalidPosition())
			{
				if (controllerVerification.IsReorderInvalidKrcNodesPossible())
				{
					var solutions = new List<Solution>
					{
						this.GetReorderNodesSolution(controller)
					};
					solutions.AddRange(GetRemoveMachineSolutions(controllerVerification.ExternalKinematics));
					yield return AnalyzerResult.Error(this, controller.DefaultName() + "#MultiNodesWithReorder", Resources.MultiKrcNodesMessage, solutions.ToArray());
				}
				else
				{
					yield return
						AnalyzerResult.Error(
							this,
							controller.DefaultName() + "#MultiNodes",
							Resources.MultiNodesMessage,
							GetRemoveMachineSolutions(controllerVerification.ExternalKinematics));
				}
			}
			else if (controllerVerification.HasNoRobotButAnExternalKinematic())
			{
				// This error offers no solution.
				yield return AnalyzerResult.Error(this, controller.DefaultName() + "#NoRobotButExternalKinematics", string.Format(Resources.NoRobotButExternalKinematicsMessage, controller.DisplayName));
			}
			else if (controllerVerification.HasRobotWithNoDrives())
			{
				var solution = GetRemoveMachineSolutions(controllerVerification.Robots);
				yield return
					AnalyzerResult.Error(
						this,
						controller.DefaultName() + "#KmcWithNoDrives",
						Resources.KmcWithNoDrives,
						solution);
			}
		}

		/// <summary>
		/// Gets the solutions to remove machines.
		/// </summary>
		/// <param name="machines">The machines to be remove.</param>
		/// <returns>A <see cref="Solution"/>s to remove the given machines.</returns>
		private static Solution[] GetRemoveMachineSolutions(IEnumerable<IKinematicMachine> machines)
		{
			// There is one removal solution per machine, and the machine itself is the tag.
			return machines.Select(m => new Solution(string.Format(Resources.RemoveMachine, m.DefaultName()), RemoveMachine, m)).ToArray();
		}

		/// <summary>
		/// Removes the machine.
		/// </summary>
		/// <param name="tag">The machine to remove.</param>
		/// <returns>True, if machine was removed.</returns>
		private static bool RemoveMachine(object tag)
		{
			if (!(tag is IKinematicMachine machine))
			{
				return false;
			}

			// The removal runs inside an object store transaction.
			using (var transaction = new OsTrans(machine))
			{
				machine.Remove();
				transaction.EndUpdate();
			}

			return true;
		}

		/// <summary>
		/// Gets the solution to reorder the kinematic machines to be valid for Krc.
		/// </summary>
		/// <param name="controller">The controller to reorder machines in.</param>
		/// <returns>A <see cref="Solution"/> to reorder the machines in the controller.</returns>
		private Solution GetReorderKinematicsSolution(IDeviceController controller)
		{
			return new Solution(Resources.ReorderKinematics, this.ReorderKinematics, controller);
		}

		/// <summary>
		/// Reorders the kinematic machines to be valid for Krc.
		/// </summary>
		/// <param name="tag">The controller to reorder machines in.</param>
		/// <returns>True, if the kinematics were reordered.</returns>
		private bool ReorderKinematics(object tag)
		{
			if (!(tag is IDeviceController controller))
			{
				return false;
			}

			var devices = controller.ActiveDevices;
			var madaServices = this.madaServicesFactory.GetMadaServices(controller);

			// The robot index ends up as the index of the last robot in the list, or -1 when there
			// is none, in which case the machines go to the front.
			var krcProfibusKinematics = new List<IKinematicMachine>(devices.Count);
			var currentRobotIndex = -1;
			foreach (var machine in devices.OfType<IKinematicMachine>())
			{
				if (machine.IsRobot)
				{
					currentRobotIndex = devices.IndexOf(machine);
				}
				else if (madaServices.GetKinematicMachineServices(machine).ContainsKrcInterpolatorAxes())
				{
					krcProfibusKinematics.Add(machine);
				}
			}

			using (var transaction = new OsTrans(controller))
			{
				// Walking backwards and always inserting right after the robot keeps the collected
				// order. For example, with the robot at 0 and A then B collected, B goes to 1,
				// then A goes to 1, giving robot, A, B.
				for (var index = krcProfibusKinematics.Count - 1; index >= 0; index--)
				{
					var profibusMachine = krcProfibusKinematics[index];
					if (devices.IndexOf(profibusMachine) < currentRobotIndex)
					{
						currentRobotIndex--;
					}

					devices.Remove(profibusMachine);
					devices.Insert(currentRobotIndex + 1, profibusMachine);
				}

				transaction.EndUpdate();
			}

			return true;
		}

		/// <summary>
		/// Gets the solution to reorder the nodes to be valid for Krc.
		/// </summary>
		/// <param name="controller">The controller to reorder machines in.</param>
		/// <returns>A <see cref="Solution"/> to reorder the machines in the controller.</returns>
		private Solution GetReorderNodesSolution(IDeviceController controller)
		{
			return new Solution(Resources.ReorderKinematics, this.ReorderNodes, controller);
		}

		/// <summary>
		/// Reorders the kinematic machines to be valid for Krc.
		/// </summary>
		/// <param name="tag">The controller to reorder machines in.</param>
		/// <returns>True, if the nodes were reordered.</returns>
		private bool ReorderNodes(object tag)
		{
			if (!(tag is IDeviceController controller))
			{
				return false;
			}

			var verifier = new MadaControllerVerification(this.madaServicesFactory.GetMadaServices(controller), controller);

			var orderedMachineList = verifier.GetValidKrcNodeKinematicMachineOrder();
			var devices = controller.ActiveDevices;
			using (var transaction = new OsTrans(controller))
			{
				// Moving each machine to the end in turn leaves them trailing in the verifier's
				// order.
				foreach (var machine in orderedMachineList)
				{
					devices.Remove(machine);
					devices.Add(machine);
				}

				transaction.EndUpdate();
			}

			return true;
		}
	}
}
