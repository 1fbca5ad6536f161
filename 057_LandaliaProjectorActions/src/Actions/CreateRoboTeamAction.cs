/*
 * Creates a robot team named DisplayName from device controllers that earlier actions stored in
 * the generation context. The controllers are looked up under the ids in MemberIds, in that order.
 * All members are resolved before the add-team command runs. A single missing id throws, so no
 * team is created.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.CellAction;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;

namespace Landalia.Projector.Actions.Actions
{
    public class CreateRoboTeamAction : ICreateRoboTeamAction, IGeneratorAction
    {
        private readonly ICommandProvider commandProvider;

        public CreateRoboTeamAction([NotNull] ICommandProvider commandProvider)
        {
            if (commandProvider == null)
            {
                throw new ArgumentNullException(nameof(commandProvider));
            }

            this.commandProvider = commandProvider;
        }

        /// <inheritdoc />
        public void Execute(IGenerationContext context)
        {
            var deviceControllers = GetDeviceControllers(context);
            // The command is fetched and executed in one chain, with the display name and the
            // resolved controllers.
            commandProvider.GetCommand<IAddRoboTeamCommand>()
                           .Execute(DisplayName, deviceControllers);
        }

        private List<IDeviceController> GetDeviceControllers(IGenerationContext context)
        {
            // MemberIds must be set; its Count sizes the list, and a null list fails here.
            var result = new List<IDeviceController>(MemberIds.Count);
            foreach (var memberId in MemberIds)
            {
                var deviceController = context.Get<IDeviceController>(memberId);
                if (deviceController == null)
                {
                    throw new GeneratorActionException("The context does not contain an IDeviceController with id " + memberId);
                }

                result.Add(deviceController);
            }

            return result;
        }

        /// <inheritdoc />
        public string DisplayName { get; set; }

        /// <inheritdoc />
        public IList<string> MemberIds { get; set; }
    }
}
