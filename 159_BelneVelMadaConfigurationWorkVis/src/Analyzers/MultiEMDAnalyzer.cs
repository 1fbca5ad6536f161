namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
	using System.Collections.Generic;
	using System.Linq;
	using Syritia.ObjectStore;
	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.KinematicMachine;
	using BelneVel.AtomsServices.Commands;
	using BelneVel.AtomsServices.Interfaces;
	using BelneVel.MadaConfiguration.ViewModel;
	using BelneVel.ProjectAnalysis.Analyzers;
	using BelneVel.ProjectAnalysis.Contracts;
	using BelneVel.MadaConfiguration.WorkVisual.Properties;

	/// <summary>
	/// This analyzer reports if more than one emd has been used in the controller.
	/// </summary>
	public class MultiEMDAnalyzer : AnalyzerBase<IDeviceController>
	{
		/// <summary>
		/// The <see cref="ICommandProvider"/>.
		/// </summary>
		private readonly ICommandProvider commandProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiEMDAnalyzer"/> class.
		/// </summary>
		/// <param name="provider">The <see cref="ICommandProvider"/>.</param>
		public MultiEMDAnalyzer(ICommandProvider provider)
		{
			this.commandProvider = provider;
		}

		/// <summary>
		/// Analyzes the specified <see cref="IDeviceController"/>, and returns one or more found <see cref="AnalyzerResult"/>s.
		/// </summary>
		/// <param name="controller">The <see cref="IDeviceController"/> to analyze.</param>
		/// <returns>Found <see cref="AnalyzerResult"/>s.</returns>
		public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
		{
			// Out-of-date controllers are skipped entirely.
			if (controller.IsOutOfDate)
			{
				yield break;
			}

			// The check applies only when at least one kinematic machine fits the controller
			// generation.
			if (!controller.ActiveDevices.OfType<IKinematicMachine>().Any(m => ElementVersionCheck.FitsForControllerGeneration(m, controller)))
			{
				yield break;
			}

			// The component type is compared case-sensitively with "EMD".
			var emds = controller.ControllerComponents.Where(c => c.ComponentType.Equals("EMD")).ToList();

			if (emds.Count <= 1)
			{
				yield break;
			}

			yield return AnalyzerResult.Warning(
				this,
				controller.Name + "#TooManyEMDs",
				string.Format(Resources.TooManyEMDs, controller.DisplayName),
				ComputeSolutions(emds));
		}

		/// <summary>
		/// Computes solutions for the controllers emds.
		/// </summary>
		/// <param name="components">A list of emds affected by the solutions.</param>
		/// <returns>A list of found solutions to the problem.</returns>
		private Solution[] ComputeSolutions(IList<IControllerComponent> components)
		{
			return new[]
			{
				new Solution(
					Resources.RemoveUnnecessaryEMDs,
					o =>
					{
						var deleteCommand = this.commandProvider.GetCommand<IDeleteControllerComponentCommand>();
						// Enumerable.Reverse buffers a copy of the list, so removing items inside
						// the loop is allowed. Deleting from the end keeps the first EMD. For
						// example, with three EMDs the third and second are deleted.
						foreach (var controllerComponent in components.Reverse())
						{
							// The captured list is changed in place, so running the solution again
							// finds one EMD and deletes nothing.
							if (components.Count <= 1)
							{
								break;
							}

							deleteCommand.ControllerComponent = controllerComponent;
							deleteCommand.Execute();
							components.Remove(controllerComponent);
						}

						return true;
					},
					null)
			};
		}
	}
}
