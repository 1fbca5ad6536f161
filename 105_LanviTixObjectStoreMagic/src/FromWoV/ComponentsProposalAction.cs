/*
 * Decides whether a device controller needs a component proposal and, if it does, applies that
 * proposal through commands. Execute builds a new ControllerProposalCheck for the controller and
 * returns with a log entry at the first gate that fails: the controller is not proposable, its
 * type is not in the catalog, it is already drivable, or no proposal exists. Otherwise
 * ApplyProposal issues add and delete commands for each proposed child component. When the
 * proposal says the controller itself changes, a controller change command runs last.
 */
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using Landalia.Logging;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using System;

namespace LanviTix.ObjectStoreMagic.FromWoV
{
    /// <summary>
    /// Executes a component proposal and updates the controller automatically.
    /// </summary>
    internal class ComponentsProposalAction
    {
        /// <summary>
        /// The static logger instance which can be used in all methods of class ComponentsProposalAction.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ComponentsProposalAction>();

        /// <summary>
        /// Supplies the add, delete and change commands that ApplyProposal resolves on each call.
        /// </summary>
        private readonly ICommandProvider commandProvider;
        private readonly ICatalogService catalogService;
        private readonly IMadaServicesFactory madaServicesFactory;

        public ComponentsProposalAction(ICommandProvider commandProvider, ICatalogService catalogService,
            IMadaServicesFactory madaServicesFactory)
        {
            this.commandProvider = commandProvider ?? throw new ArgumentNullException(nameof(commandProvider));
            this.catalogService = catalogService ?? throw new ArgumentNullException(nameof(catalogService));
            this.madaServicesFactory =
                madaServicesFactory ?? throw new ArgumentNullException(nameof(madaServicesFactory));
        }

        public void Execute(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // A new check is made per call, so its cached catalog lookups and proposals are never
            // shared between controllers or between calls.
            var check = new ControllerProposalCheck(controller, catalogService, madaServicesFactory);
            if (!check.IsValidController())
            {
                Logger.Warn("Ignore non proposable controller " + controller.DisplayName + ".");
                return;
            }

            if (check.GetCatalogController() == null)
            {
                Logger.Warn("Controller with type " + controller.ControllerType + " not found in catalog. " +
                            "Ignore component proposal for controller " + controller.DisplayName + ".");
                return;
            }

            // Drivable means the best proposal for the current type adds no component and the
            // connection manager reports no error of Error severity; such a controller is left
            // unchanged.
            if (check.IsDrivable())
            {
                Logger.Debug("Controller {0} is drivable. No component proposal required.",
                    controller.DisplayName);
                return;
            }

            // Prefers the best proposal for the current controller type and falls back to the best
            // proposal across all available controllers.
            var proposal = check.GetProposal();
            if (proposal == null)
            {
                Logger.Warn("No valid component proposal found for controller {0}.", controller.DisplayName);
                return;
            }

            ApplyProposal(controller, proposal);
        }

        private void ApplyProposal(IDeviceController controller, ProposalControllerItem proposal)
        {
            var addCommand = commandProvider.GetCommand<IAddControllerComponentCommand>();
            var deleteCommand = commandProvider.GetCommand<IDeleteControllerComponentCommand>();

            // Children whose state is neither Added nor Removed are skipped.
            foreach (var child in proposal.Children)
            {
                switch (child.State)
                {
                    case ProposalItemState.Added:
                        Logger.Info("+ Adding " + child.Component.DisplayName);
                        addCommand.Execute(controller, child.Component);
                        break;

                    case ProposalItemState.Removed:
                        Logger.Info("- Removing " + child.Component.DisplayName);
                        deleteCommand.Execute(child.Component);
                        break;
                }
            }

            // The controller change runs after all component commands, so components are added or
            // removed while the old controller is still in place.
            if (proposal.State == ProposalItemState.ControllerChanged)
            {
                Logger.Info("Changing " + controller.DisplayName + " to " +
                            proposal.ControllerProposal.ProposedController.DisplayName);
                commandProvider.GetCommand<IChangeControllerCommand>()
                    .Execute(controller, proposal.ControllerProposal.ProposedController);
            }
        }
    }
}
