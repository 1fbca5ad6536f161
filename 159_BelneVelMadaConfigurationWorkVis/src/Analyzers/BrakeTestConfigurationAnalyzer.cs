using System.Collections.Generic;
using System.Globalization;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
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
    /// This Analyzer checks whether the parameter for the brake test is not coupled and not activated.
    /// </summary>
    public class BrakeTestConfigurationAnalyzer : AnalyzerBase<IDeviceController>
    {
        /// <summary>
        /// madaServices is kept as a field and cleared when the solution closes, so it is not held
        /// past the open solution.
        /// </summary>
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly IChecksumCalculator checksumCalculator;
        private IMadaServices madaServices;

        /// <summary>
        /// Saves the objects needed for analyzing.
        /// </summary>
        /// <param name="madaServicesFactory">The <see cref="IMadaServicesFactory"/> is used to create the <see cref="IMadaServices"/>.</param>
        /// <param name="objectStore"><see cref="IObjectStore" />Used for accessing the current active device in the current solution.</param>
        /// <param name="checksumCalculator">The <see cref="IChecksumCalculator"/> is used to determine whether or not an axis is simulated.</param>
        [InjectionConstructor]
        public BrakeTestConfigurationAnalyzer(
            IMadaServicesFactory madaServicesFactory,
            IObjectStore objectStore,
            IChecksumCalculator checksumCalculator)
        {
            this.madaServicesFactory = madaServicesFactory;
            this.checksumCalculator = checksumCalculator;

            objectStore.Solution.SolutionClosed += (sender, args) =>
            {
                madaServices = null;
            };
        }

        /// <summary>
        /// Checks whether the brake test is activated on a simulated axis or servo-coupled slave.
        /// </summary>
        /// <param name="deviceController">Controller that is to be analyzed.</param>
        /// <returns>The <see cref="AnalyzerResult"/>.</returns>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController deviceController)
        {
            madaServices = madaServicesFactory.GetMadaServices(deviceController);
            var sequence = madaServices.GetKinematicNodeSequence(deviceController);

            // One counter serves both checks so every identifier stays unique, even when a node is
            // both coupled and simulated.
            var errorCount = 0;

            var analyzerResults = new List<AnalyzerResult>();
            foreach (var kinematicNode in sequence)
            {
                var simulated = checksumCalculator.AxisIsSimulated(kinematicNode, madaServices.EnvironmentContext);
                var activated = kinematicNode.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated");

                // A node both coupled and simulated gets two separate errors, each with its own
                // deactivate solution.
                if (madaServices.IsCouplingNode(kinematicNode) && activated)
                {
                    errorCount++;

                    string message = string.Format(
                        Resources.InvalidBrakeTestConfigurationWithCouplingOnKinematicNode,
                        kinematicNode.GetIdentifier(),
                        CultureInfo.CurrentUICulture);

                    // Identifiers depend on node order, so reordering the sequence renumbers the
                    // results.
                    string identifier = deviceController.Name + "#InvalidBrakeTestConfigurationOnKinematicNode" + errorCount;

                    analyzerResults.Add(AnalyzerResult.Error(this, identifier, message, new[] { DeactivateBrakeTestOnKinematicNode(kinematicNode) }));
                }
                
                if (simulated && activated)
                {
                    errorCount++;

                    string message = string.Format(
                        Resources.InvalidBrakeTestConfigurationWithSimulatedOnKinematicNode,
                        kinematicNode.GetIdentifier(),
                        CultureInfo.CurrentUICulture);

                    string identifier = deviceController.Name + "#InvalidBrakeTestConfigurationOnKinematicNode" + errorCount;

                    analyzerResults.Add(AnalyzerResult.Error(this, identifier, message, new[] { DeactivateBrakeTestOnKinematicNode(kinematicNode) }));
                }
            }

            return analyzerResults;
        }

        /// <summary>
        /// The property is written inside an OsTrans so the change is committed as one object store
        /// update.
        /// </summary>
        private static Solution DeactivateBrakeTestOnKinematicNode(IKinematicNode kinematicNode)
        {
            return new Solution(
                Resources.DeactivateBrakeTestOnCoupledOrSimulatedKinematicNode,
                o =>
                {
                    using (var trans = new OsTrans(kinematicNode))
                    {
                        kinematicNode.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", false);

                        trans.EndUpdate();
                    }

                    return true;
                },
                kinematicNode);
        }
    }
}
