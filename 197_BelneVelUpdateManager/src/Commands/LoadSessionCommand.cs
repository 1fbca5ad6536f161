using System;
using Syritia.Components;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Command to import a session xml file into the rollout
    /// </summary>
    /// <seealso cref="Syritia.Components.Command" />
    public class LoadSessionCommand : Command
    {
        private readonly ICommandMediator commandMediator;
        private readonly SessionManagement.IUpdateSessionManager sessionManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadSessionCommand" /> class.
        /// </summary>
        /// <param name="commandMediator">The command mediator.</param>
        /// <param name="sessionManager">The session manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// sessionManager
        /// or
        /// commandMediator
        /// </exception>
        public LoadSessionCommand(ICommandMediator commandMediator,
            SessionManagement.IUpdateSessionManager sessionManager)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));

            if (commandMediator == null) throw new ArgumentNullException(nameof(commandMediator));

            this.sessionManager = sessionManager;
            this.commandMediator = commandMediator;
        }

        /// <summary>
        /// Gets the state of the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The command state.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Same enabling rule as the import command: always in the update monitor, otherwise
            // only while targets can be added.
            if (commandMediator.IsUpdateMonitor())
                return CommandStates.Executable;

            if (commandMediator.IsRolloutManager())
            {
                var rollout = commandMediator.GetRollout();
                if (rollout != null && rollout.CanAddTargets())
                    return CommandStates.Executable;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Called when the command is executed
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            var rollout = commandMediator.GetRollout();
            if (rollout == null)
                return;

            var targets = sessionManager.Load();

            // A null result from loading leaves the current targets untouched.
            if (targets != null)
            {
                // Loading replaces rather than merges: all existing targets are removed before the
                // session's targets are added.
                rollout.RemoveTargets(rollout.GetTargets());
                rollout.AddTargets(targets.TargetInfos);
            }
        }
    }
}
