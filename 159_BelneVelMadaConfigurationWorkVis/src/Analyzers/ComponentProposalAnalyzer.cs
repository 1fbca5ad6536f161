/*
 * Reports one error for a controller whose current components cannot drive its kinematic machines,
 * and offers fixes for it. Analyze is a lazy iterator built as a chain of early exits, and each of
 * these ends it with no result: an invalid controller, no matching catalog controller type, a
 * selected proposal that adds nothing, or no error-severity connection errors. It yields the error
 * only when such connection errors remain and a proposal built from the available controllers for
 * the robot's ballast and supply exists. The error's solutions call back into ChooseBestProposal
 * and the component to apply a proposal or open the proposal dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.AutoConfiguration;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    public class ComponentProposalAnalyzer : AnalyzerBase<IDeviceController>
    {
        /// <summary>
        /// Shared by all instances; it is used only to record failures while applying a proposal.
        /// </summary>
        private static readonly IMadaLogger logger = MadaLogger.GetInstance();
        /// <summary>
        /// Supplies the controllers available for a ballast and supply requirement, and carries out
        /// both solution actions: assigning a proposal and opening the proposal view.
        /// </summary>
        private readonly MadaConfigurationComponentWorkVisual component;

        public ComponentProposalAnalyzer(
            IMadaServicesFactory factory,
            ICatalogService catalogService,
            MadaConfigurationComponentWorkVisual component)
        {
            MadaServicesFactory = factory;
            CatalogService = catalogService;
            this.component = component;
        }

        public ICatalogService CatalogService { get; private set; }
        public IMadaServicesFactory MadaServicesFactory { get; private set; }

        /// <summary>
        /// Because the method uses yield, none of these steps run until the caller enumerates the
        /// results, and each yield break ends the sequence empty.
        /// </summary>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyse)
        {
            var controller = objectToAnalyse;
            if (!IsValidController(controller))
            {
                yield break;
            }

            var madaServices = MadaServicesFactory.GetMadaServices(controller);
            var provider = MadaServicesFactory.GetAutoConfigurationProvider(madaServices);
            // Catalog components are read into a list once, so both proposal builds below work on
            // the same list.
            var allComponents = CatalogService.GetElements<IControllerComponent>().ToList();

            // check available components for each of all supported controllers

            var allControllers = CatalogService.GetElements<IDeviceController>().OrderByDescending(
                    c => c.Root().Name == "LandaliaControllers")
                .ToList();
            var kinematicMachineSequence = madaServices.GetKinematicMachineSequence(controller);

            // Sorting descending on a boolean puts controllers under the root named
            // LandaliaControllers first, so when several catalog controllers share the controller
            // type, FirstOrDefault picks one from that root.
            var currentController = allControllers.FirstOrDefault(x => x.ControllerType == controller.ControllerType);

            // A controller type that is missing from the catalog gives no basis for proposals, so
            // nothing is reported.
            if (currentController == null)
            {
                yield break;
            }

            // This first build is limited to the current controller's type, and its model supplies
            // the proposal that is later offered as the best one.
            var buildProposals = provider.GetControllerProposals(kinematicMachineSequence, allComponents, new [] { currentController });
            var proposalModel = new ProposalsModel(
                MadaServicesFactory, 
                madaServices,
                controller,
                buildProposals);

            // A selected proposal that adds no components ends the analysis with no error. When
            // there is no selected proposal, the analysis goes on.
            if (proposalModel.SelectedProposal != null && proposalModel.SelectedProposal.AddedCount == 0)
            {
                yield break;
            }

            // one or more components has errors
            var mgr = MadaServicesFactory.GetConnectionManager(controller);
            // Errors are refreshed before counting, so the check sees the current connection
            // state; warnings alone do not trigger the result.
            mgr.RefreshErrors();
            if (mgr.ConnectionErros.Count(c => c.Severity == ConnectionErrorSeverity.Error) == 0)
            {
                yield break;
            }

            // Stays -1 when the sequence has no robot node; otherwise the first robot node's
            // RequiredBallastResistorPack value is used.
            var ballastToFind = -1;
            var firstRobotNode = kinematicMachineSequence.FirstOrDefault(m => m.IsRobot);
            if (firstRobotNode != null)
            {
                var machineParams = MadaServicesFactory.GetParameters<IKinematicMachineParametersKrc>(firstRobotNode, madaServices.EnvironmentContext);
                ballastToFind = machineParams.RequiredBallastResistorPack.Value;
            }

            // Falls back to 400 when the expression is null, for example when no robot node was
            // found.
            var supply = firstRobotNode?.GetSupplyVoltage() ?? 400;
            var availableComponents = component.GetAvailableControllers(
                controller,
                ballastToFind,// required ballast resistor (A1)
                supply          // required supply (S1)
                    );

            // The second build uses the controllers available for this ballast and supply, and if
            // it yields nothing, no error is reported. Its proposals are only checked for
            // presence; the best-proposal solution still comes from the model built earlier.
            buildProposals = provider.GetControllerProposals(
                        kinematicMachineSequence,
                        allComponents,
                        availableComponents);

            if (!buildProposals.Any())
            {
                yield break;
            }

            var bestProposal = proposalModel.SelectedProposal;
            var solutions = new List<Solution>();
            if (bestProposal != null)
            {
                solutions.Add(ChooseBestProposalSolution(controller, bestProposal));
            }

            // The dialog solution is always added, so the error carries one or two solutions, with
            // the best proposal first when there is one.
            solutions.Add(OpenProposalDialog(controller));
            yield return AnalyzerResult.Error(
                this,
                controller.Name + "#CanNotDrive",
                string.Format(
                    Resources.CanNotDriveWithThisConfigurationForController,
                    controller.DisplayName),
                    solutions);
        }

        /// <summary>
        /// Callback for the best-proposal solution. It expects the two-element list built by
        /// ChooseBestProposalSolution, with the controller at index 0 and the proposal at index 1.
        /// Any other argument returns false. An exception from AssignProposal is logged, shown in a
        /// message box, and also returns false.
        /// </summary>
        private bool ChooseBestProposal(object o)
        {
            if (o is List<object> objects)
            {
                var controller = objects[0] as IDeviceController;
                var chosenProposalItem = objects[1] as ProposalControllerItem;
                try
                {
                    component.AssignProposal(controller, chosenProposalItem);
                    return true;
                }
                catch (Exception e)
                {
                    logger.Warning("Error while applying the component configuration proposal");
                    logger.Warning(e.ToString());
                    LandaliaMessageBox.Show(
                        Resources.ComponentProposalError,
                        Resources.ComponentProposalsHeader,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }

            return false;
        }

        private Solution ChooseBestProposalSolution(IDeviceController deviceController, ProposalControllerItem item)
        {
            // The element order here must match the indexes read back in ChooseBestProposal.
            var objects = new List<object>
            {
                deviceController, 
                item
            };
            return new Solution(
                Resources.BestProposal,
                ChooseBestProposal,
                objects);
        }

        private Solution OpenProposalDialog(IDeviceController controller)
        {
            // Returns false when the argument is not a controller; otherwise it returns the result
            // of ViewComponentProposals.
            return new Solution(
                Resources.OpenProposalDialog,
                o => o is IDeviceController deviceController && component.ViewComponentProposals(deviceController),
                controller);
        }

        /// <summary>
        /// The checks run in order. Any one of these rejects the controller: it is out of date, its
        /// firmware is below 8.3 or cannot be parsed, or none of its active kinematic machines fits
        /// the controller generation.
        /// </summary>
        private static bool IsValidController(IDeviceController deviceController)
        {
            if (deviceController.IsOutOfDate)
            {
                return false;
            }

            if (!IsCompatibleVersion(deviceController.FirmwareVersion))
            {
                return false;
            }

            if (!deviceController.ActiveDevices.OfType<IKinematicMachine>().
                    Any(m => ElementVersionCheck.FitsForControllerGeneration(m, deviceController)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses with System.Version and compares against 8.3. For example, "8.3" and "8.3.0"
        /// pass, because an unset build counts as lower than 0, while "8.2.9" fails. Strings that
        /// Version cannot parse, such as the single number "8", are caught and fail.
        /// </summary>
        private static bool IsCompatibleVersion(
            string firmwareVersion)
        {
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                return false;
            }

            Version version;
            try
            {
                version = new Version(firmwareVersion);
            }
            catch
            {
                return false;
            }

            return version >= new Version(8, 3);
        }
    }
}
