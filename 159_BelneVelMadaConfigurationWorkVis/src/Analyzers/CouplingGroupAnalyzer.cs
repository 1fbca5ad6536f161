/*
 * Checks a controller's coupling groups for three conditions: more than sixteen nodes, mixed
 * interpolator nodes, and mixed simulated and non-simulated nodes. Each failing check yields its
 * own error. The first two offer a jump to the drive configuration editor, and the third offers
 * two fixes that rewrite the drive simulation mode of every node in the affected groups. The
 * checks are delegated to a MadaControllerVerification built on each call. The services object is
 * kept in a field that a solution-closed handler clears.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    /// <summary>
    /// This Analyzer checks that there are less than 16 nodes per coupling group.
    /// </summary>
    public class CouplingGroupAnalyzer : AnalyzerBase<IDeviceController>
    {
        private readonly IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// Used only to navigate in the drive configuration solution.
        /// </summary>
        private readonly IUIFramework2 uiFramework;
        /// <summary>
        /// Set on each Analyze.
        /// </summary>
        private IMadaServices madaServices;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="madaServicesFactory">The <see cref="IMadaServicesFactory"/> is used to create the <see cref="IMadaServices"/>.</param>
        /// <param name="uiFramework">Used to jump to the correct DriveConfiguration located at the single solution mode.</param>
        /// <param name="objectStore"><see cref="IObjectStore" />Used for accessing the current active device in the current solution.</param>
        [InjectionConstructor]
        public CouplingGroupAnalyzer(IMadaServicesFactory madaServicesFactory, IUIFramework2 uiFramework, IObjectStore objectStore)
        {
            this.madaServicesFactory = madaServicesFactory;
            this.uiFramework = uiFramework;

            // Drops the cached services when the solution closes, so the field holds nothing from
            // a closed solution; the next Analyze fetches them again.
            objectStore.Solution.SolutionClosed += (sender, args) =>
            {
                madaServices = null;
            };
        }

        /// <summary>
        /// Checks whether there are more than 16 nodes per coupling group
        /// </summary>
        /// <param name="deviceController">Controller that is to be analyzed.</param>
        /// <returns>The <see cref="AnalyzerResult"/>.</returns>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController deviceController)
        {
            // Overwritten on every call; the fix-up callbacks fetch their own services instead of
            // reading this field.
            madaServices = madaServicesFactory.GetMadaServices(deviceController);

            var verification = new MadaControllerVerification(madaServices, deviceController);

            if (verification.HasCouplingGroupsWithMoreThanSixteenNodes())
            {
                yield return AnalyzerResult.Error(
                    this,
                    deviceController.Name + "#CouplingGroupWithTooMuchNodes",
                    Resources.CouplingGroupWithTooMuchNodes,
                    new[] { OpenDriveConfigurationSolution(deviceController) });
            }

            // Check for mixed nodes that use interpolation and cascaded driving.
            if (verification.HasCouplingGroupsWithMixedInterpolatorNodes())
            {
                yield return AnalyzerResult.Error(
                    this,
                    deviceController.Name + "#CouplingGroupWithMixedNodes",
                    Resources.CouplingGroupWithMixedNodes,
                    new[] { OpenDriveConfigurationSolution(deviceController) });
            }

            // Check for mixed simulated and not simulated nodes.
            if (verification.HasCouplingGroupsWithSimulatedNodes())
            {
                // Uses the same identifier and message as the mixed-interpolator result, but
                // carries the two simulation fixes instead of the editor jump.
                yield return AnalyzerResult.Error(
                    this,
                    deviceController.Name + "#CouplingGroupWithMixedNodes",
                    Resources.CouplingGroupWithMixedNodes,
                    GetMixedSimulatedNodesSolution(deviceController));
            }
        }

        private Solution[] GetMixedSimulatedNodesSolution(IDeviceController deviceController)
        {
            // Index 0 holds the fix that writes None to every node and index 1 the fix that writes
            // Virtual; both receive the controller as their argument.
            var solutions = new Solution[2];
            var simulateAllSolution = new Solution(Resources.MakeAllNodesOfCouplingGroupSimulated, SolveResultSimulated, deviceController);
            var notSimulateAllSolution = new Solution(Resources.MakeAllNodesOfCouplingGroupNotSimulated, SolveResultNotSimulated, deviceController);
            solutions[0] = simulateAllSolution;
            solutions[1] = notSimulateAllSolution;
            return solutions;
        }

        private Solution OpenDriveConfigurationSolution(IDeviceController controller)
        {
            var driveConfigurationSolution = new Solution(
                Resources.OpenDriveConfigurationEditor,
                o =>
                {
                    // The cast yields null when the solution argument is not a controller.
                    var uri = new MadaConfigurationJumUri(o as IDeviceController)
                    {
                        TargetEditor = EditorTarget.DriveConfiguration
                    };

                    uiFramework.Jump(uri, null);

                    // Reports false even after the jump, unlike the simulation fixes, which report
                    // true.
                    return false;
                },
                controller);
            return driveConfigurationSolution;
        }

        /// <summary>
        /// For each coupling group among the controller's active kinematic machines, the first loop
        /// looks for a node whose master drive has a simulation mode that exists and is not
        /// Virtual. Groups without such a node are left untouched. In the groups that have one,
        /// simulated true sets every node to None and false sets every node to Virtual, writing
        /// only where the value differs. Example: a group with modes Virtual and None becomes None,
        /// None for true and Virtual, Virtual for false.
        /// </summary>
        private bool SolveResult(object o, bool simulated)
        {
            bool solved = false;

            if (o is IDeviceController controller)
            {
                // This local shadows the field, so the callback does not depend on an earlier
                // Analyze call.
                var madaServices = madaServicesFactory.GetMadaServices(controller);
                foreach (var group in madaServices.GetCouplingGroups(controller.ActiveDevices.OfType<IKinematicMachine>()))
                {
                    bool hasDefinedSimulation = false;
                    IDriveParametersKrc driveParams; // Reused multiple times, declared ahead.

                    foreach (var node in group.Nodes)
                    {
                        driveParams = madaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(node.MasterDrive, madaServices.EnvironmentContext);
                        if (driveParams.MotionDriverSimulation.Exists
                            && driveParams.MotionDriverSimulation.Value != DriveSimulationMode.Virtual)
                        {
                            hasDefinedSimulation = true;
                            // One qualifying node is enough to rewrite the whole group.
                            break;
                        }
                    }

                    if (hasDefinedSimulation)
                    {
                        foreach (var node in group.Nodes)
                        {
                            driveParams = madaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(node.MasterDrive, madaServices.EnvironmentContext);
                            if (simulated)
                            {
                                if (driveParams.MotionDriverSimulation.Value != DriveSimulationMode.None)
                                {
                                    driveParams.MotionDriverSimulation.SetValue(madaServices.EnvironmentContext, DriveSimulationMode.None);
                                }
                            }
                            else
                            {
                                if (driveParams.MotionDriverSimulation.Value != DriveSimulationMode.Virtual)
                                {
                                    driveParams.MotionDriverSimulation.SetValue(madaServices.EnvironmentContext, DriveSimulationMode.Virtual);
                                }
                            }
                        }
                    }
                }

                // Returns true for any controller argument, even when no group needed a change;
                // only a non-controller argument gives false.
                solved = true;
            }

            return solved;
        }

        /// <summary>
        /// These two wrappers give SolveResult the single-argument shape that is passed to
        /// Solution.
        /// </summary>
        private bool SolveResultNotSimulated(object o)
        {
            return SolveResult(o, false);
        }

        private bool SolveResultSimulated(object o)
        {
            return SolveResult(o, true);
        }
    }
}
