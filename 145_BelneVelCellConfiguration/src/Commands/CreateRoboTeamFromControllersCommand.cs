/*
 * Groups a list of device controllers into a newly created robot team inside one object-store
 * transaction. OnExecute checks GetCommandState again and does nothing unless parameters[0] is a
 * non-empty controller list in which no controller is out of date. It then runs an add-team
 * command on the cell, followed by one add-controller command per controller. Both commands come
 * from the command provider.
 */
using Syritia.Components;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CellConfiguration.Properties;
using BelneVel.CoreUtil.Logging;
using BelneVel.Atoms.Device;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.CellConfiguration.Commands
{
    public class CreateRoboTeamFromControllersCommand : Command
    {
        private readonly IAtomsServices atomsServices;
        private readonly ICommandProvider commandProvider;
        private MessageLogger messageLogger;

        public CreateRoboTeamFromControllersCommand(IAtomsServices atomsServices, ICommandProvider commandProvider)
        {
            this.atomsServices = atomsServices;
            this.commandProvider = commandProvider;
            OriginalName = "CellConfiguration.CreateRoboTeamFromControllers";
        }

        protected MessageLogger MessageLogger
        {
            // Created lazily on first use with the "General" category and the resource type's full
            // name, then cached in the field.
            get { return messageLogger ?? (messageLogger = new MessageLogger("General", typeof(Resources).FullName)); }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Repeating the state check keeps a direct Execute call with missing, empty or
            // out-of-date input from changing the store.
            if (GetCommandState(context, parameters) == CommandStates.None)
            {
                return;
            }
            // The as-cast yields null when the first parameter is not an IList of controllers, and
            // the next check then returns.
            var controllers = parameters[0] as IList<IDeviceController>;
            if (controllers == null || controllers.Count == 0)
            {
                return;
            }
            // Team creation and every controller addition share this transaction, and EndUpdate is
            // reached only after all of them have run.
            using (var trans = new OsTrans(atomsServices.ObjectStore, "CreateRoboTeamFromControllersCommand"))
            {
                var tmpAddTeamCommand = commandProvider.GetCommand<IAddRoboTeamCommand>();
                tmpAddTeamCommand.Cell = atomsServices.TheCell;
                tmpAddTeamCommand.Execute();
                // The created team is read back from the command after Execute, so it must be
                // taken before any controller is added.
                var tmpTeam = tmpAddTeamCommand.CreatedTeam;

                var tmpAddControllerCommand = commandProvider.GetCommand<IAddControllerToTeamCommand>();
                // Controllers are added in the order they appear in the cell's DeviceControllers,
                // whatever order they were selected in. For example, a selection of [C3, C1] where
                // C1 comes first in the cell adds C1 and then C3.
                foreach (var controller in controllers.OrderBy(x => atomsServices.TheCell.DeviceControllers.IndexOf(x)))
                {
                    // One command instance is reused for every controller, and each call receives
                    // the controller and the team as arguments.
                    tmpAddControllerCommand.Execute(controller, tmpTeam);
                }
                trans.EndUpdate();
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return CommandStates.None;
            }
            var controllers = parameters[0] as IList<IDeviceController>;
            if (controllers == null || controllers.Count == 0)
            {
                return CommandStates.None;
            }
            if (!IsComamndEnableForControllers(controllers))
            {
                return CommandStates.None;
            }
            return base.GetCommandState(context, parameters);
        }

        /// <summary>
        /// Returns false at the first out-of-date controller. An empty list would return true, but
        /// the callers reject empty lists before calling it.
        /// </summary>
        private bool IsComamndEnableForControllers(IList<IDeviceController> controllers)
        {
            foreach (var c in controllers)
            {
                if (c.IsOutOfDate)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
