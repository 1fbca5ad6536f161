/*
 * Reports invalid software bounds for every kinematic node of a kinematic machine. Analyze yields
 * results lazily and skips devices without a controller, conveyors, and machines below the minimal
 * mada version. For each node it reads the KRC parameters and asks the validation context for a
 * lower-bound key and an upper-bound key. Two identical keys are merged into a single mismatch
 * error; otherwise each key becomes its own error. Every error has the same solution, which jumps
 * to the soft bounds section of the machine's mada editor, and its text comes from Translate.
 */
using System.Collections.Generic;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
	/// <summary>
	/// Analyzer checks if knematicNode KrcParameters contains softwarebounds that are valid.
	/// </summary>
	public class SoftBoundAnalyzer : AnalyzerBase<IActiveDevice>
	{
		private readonly IMadaServicesFactory madaServicesFactory;

		[InjectionConstructor]
		public SoftBoundAnalyzer(IMadaServicesFactory madaServicesFactory, IUIFramework2 uiFramework, ICommonResourceService2 commonResourceService)
		{
			UiFramework = uiFramework;
			CommonResourceService = commonResourceService;
			this.madaServicesFactory = madaServicesFactory;
		}

		public IUIFramework2 UiFramework { get; set; }

		public ICommonResourceService2 CommonResourceService { get; set; }

		/// <summary>
		/// Start point to analyze IKinematicMachine
		/// </summary>
		/// <param name="device">Machine to analyze</param>
		/// <returns>Analyzer result with possible errors containing a solution</returns>
		public override IEnumerable<AnalyzerResult> Analyze(IActiveDevice device)
		{
			// Because this is an iterator, these guards run only when the caller enumerates the
			// results; each guard ends the sequence with no results.
			IKinematicMachine machine = device as IKinematicMachine;
			if (machine == null) yield break;
			IDeviceController deviceController = machine.Controller;
			if (deviceController == null) yield break;
			if (madaServicesFactory.GetMadaServices(deviceController).IsConveyor(machine)) yield break;

			if (!ElementVersionCheck.HasMinimalMadaVersion(machine, false)) yield break;

			foreach (IKinematicNode node in machine.KinematicNodes)
			{
				// A new WorkVisual context is built for each node, and it wraps the machine's
				// controller.
				IKinematicNodeParametersKrc nodeParameters = madaServicesFactory.GetParameters<IKinematicNodeParametersKrc>(node, new WorkVisualEnvironmentContext(deviceController));

                // Any non-null result is treated as a resource key that describes a violation;
                // null means this bound passed.
                string lower = SoftBoundValidationContext.ValidateLower(nodeParameters.AxisType.Value, nodeParameters.SoftwareBoundLower.Value, nodeParameters.SoftwareBoundUpper.Value);
                string upper = SoftBoundValidationContext.ValidateUpper(nodeParameters.AxisType.Value, nodeParameters.SoftwareBoundLower.Value, nodeParameters.SoftwareBoundUpper.Value);

                // If both checks return the same key, one Mismatch error is reported instead of
                // two errors with the same text.
                if (lower != null && upper != null && lower == upper)
                {
                    string errorDescription = Translate(lower);
                    // The result id joins the node's default name with a suffix (Mismatch,
                    // LowerOutOfBounds or UpperOutOfBounds), so one node can report a lower and an
                    // upper error side by side.
                    yield return AnalyzerResult.Error(this, $"{node.DefaultName()}#Mismatch", errorDescription, OpenMachineEditorSolution(node.KinematicMachine));
                }
                else
                {
                    if (lower != null)
                    {
                        string errorDescription = Translate(lower);
                        yield return AnalyzerResult.Error(this, $"{node.DefaultName()}#LowerOutOfBounds", errorDescription, OpenMachineEditorSolution(node.KinematicMachine));
                    }

                    if (upper != null)
                    {
                        string errorDescription = Translate(upper);
                        yield return AnalyzerResult.Error(this, $"{node.DefaultName()}#UpperOutOfBounds", errorDescription, OpenMachineEditorSolution(node.KinematicMachine));
                    }
                }
            }
		}

		/// <summary>
		/// Returns a Solution object with a standardized jump into this machines mada editor to selected axis,
		/// and a button with publish command.
		/// </summary>
		/// <param name="kinematicMachine">The machine to build the solution for.</param>
		/// <returns>A new solution to open kinematic mada editor.</returns>
		private Solution OpenMachineEditorSolution(IKinematicMachine kinematicMachine)
		{
			return new Solution(
				Resources.OpenMadaEditorAtCorrectPosition,
				o =>
				{
					// The machine given to the Solution constructor comes back here as o and is
					// cast back before the jump URI is built.
					var uri = new AtomsServices.Interfaces.MadaConfigurationJumUri(o as IKinematicMachine, "SoftBounds");
					UiFramework.Jump(uri, null);
					return false;
				},
				kinematicMachine);
		}

        private string Translate(string key)
        {
            // If no localized string is found, the raw key is shown so the error never has empty
            // text.
            return CommonResourceService.GetString(key, false) ?? key;
        }
    }
}
