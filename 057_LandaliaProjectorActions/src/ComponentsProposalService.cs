using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Projector.ActionsCore;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;

namespace Landalia.Projector.Actions
{
    /// <summary>
    /// Service which gets all relevant components.
    /// </summary>
    internal class ComponentsProposalService : IComponentsProposalService
    {
        private readonly ICatalogService catalogService;
        private readonly IMadaServicesFactory madaServicesFactory;

        /// <summary>
        /// Creates a new instance of <see cref="ComponentsProposalService" />.
        /// </summary>
        /// <param name="catalogService">The catalog service.</param>
        /// <param name="madaServicesFactory">The factory for creating Mada services.</param>
        public ComponentsProposalService(
            [NotNull] ICatalogService catalogService,
            [NotNull] IMadaServicesFactory madaServicesFactory)
        {
            if (catalogService == null)
            {
                throw new ArgumentNullException("catalogService");
            }

            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException("madaServicesFactory");
            }

            this.catalogService = catalogService;
            this.madaServicesFactory = madaServicesFactory;
        }

        /// <summary>
        /// Gets all required missing components.
        /// </summary>
        /// <param name="controller">The controller which will be used to determine the components.</param>
        /// <returns>The missing components.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "3#", Justification = "Marked as NotNull.")]
        public IList<IControllerComponent> GetMissingComponents(IDeviceController controller)
        {
            // Missing components are the proposal's children marked Newcomer; all other states are
            // dropped, so an empty list means the proposal adds nothing.
            return GetControllerProposal(controller)
                .Children
                .OfType<ProposalComponentItem>()
                .Where(child => child.State == ProposalItemState.Newcomer)
                .Select(x => x.Component)
                .ToList();
        }

        /// <summary>
        /// Gets all obsolete components.
        /// </summary>
        /// <param name="controller">The controller which will be used to determine the components.</param>
        /// <returns>The obsolete components.</returns>
        public IList<IControllerComponent> GetObsoleteComponents(IDeviceController controller)
        {
            // Obsolete components are the proposal's children marked Unused; children that are not
            // ProposalComponentItem are skipped by the OfType filter.
            return GetControllerProposal(controller)
                .Children
                .OfType<ProposalComponentItem>()
                .Where(c => c.State == ProposalItemState.Unused)
                .Select(x => x.Component)
                .ToList();
        }

        /// <summary>
        /// Gets all controller components to remove.
        /// </summary>
        /// <param name="controller">The controller which will be used to determine the components.</param>
        /// <returns>The controller components to remove.</returns>
        internal IList<IControllerComponent> GetControllerComponentsToRemove(IDeviceController controller)
        {
            // Returns the same Unused selection as GetObsoleteComponents, built from a fresh
            // proposal on each call.
            return GetControllerProposal(controller)
                .Children
                .OfType<ProposalComponentItem>()
                .Where(c => c.State == ProposalItemState.Unused)
                .Select(x => x.Component)
                .ToList();
        }

        /// <summary>
        /// Gets the controller for the specified device controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="availableControllers">The available controllers.</param>
        /// <returns>The controller.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "3#", Justification = "Marked as NotNull.")]
        public IDeviceController GetDeviceController(IDeviceController controller, IEnumerable<IDeviceController> availableControllers)
        {
            // The caller's candidate list is used as given and is not narrowed by controller type,
            // unlike the single-argument overload.
            return GetControllerProposal(controller, availableControllers).ControllerProposal.ProposedController;
        }

        private ProposalControllerItem GetControllerProposal(IDeviceController controller)
        {
            // Only catalog controllers whose ControllerType equals the given controller's type are
            // offered as candidates; the query stays lazy until the overload below lists it.
            var availableControllers = catalogService.GetElements<IDeviceController>()
                .Where(c => c.ControllerType == controller.ControllerType);

            return GetControllerProposal(controller, availableControllers);
        }

        private ProposalControllerItem GetControllerProposal(IDeviceController controller, IEnumerable<IDeviceController> availableControllers)
        {
            // Only active devices that are kinematic machines take part in the proposal; other
            // device kinds are ignored.
            var machines = controller.ActiveDevices.OfType<IKinematicMachine>().ToList();
            var components = catalogService.GetElements<IControllerComponent>().ToList();
            var madaServices = madaServicesFactory.GetMadaServices(controller);

            // Catalog components and candidates are materialised into lists before being handed to
            // the auto configuration provider.
            var proposals = madaServicesFactory.GetAutoConfigurationProvider(madaServices).GetControllerProposals(machines, components, availableControllers.ToList());
            // A proposal flagged as the robot's preferred package wins; otherwise the first
            // proposal is taken, and with none at all the result is null.
            var proposal = proposals.FirstOrDefault(x => x.IsRobotPreferedPackage) ?? proposals.FirstOrDefault();

            // An empty proposal list ends the action with a GeneratorActionException naming the
            // controller, rather than returning an empty result.
            if (proposal == null)
            {
                throw new GeneratorActionException("Could not find a componennt proposal for device controller " + controller.DisplayName);
            }

            return new ProposalControllerItem(madaServices, controller, proposal);
        }
    }
}
