using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.CommandInfo.HelpStarter.Commands;

namespace BelneVel.Vrp.CommandInfo.HelpStarter.Commands
{
    /// <summary>
    /// Represents the <see cref="IHelpStarter.StartHelp"/> command.
    /// </summary>
    public class StartHelpCommand : Command
    {
        /// <summary>
        /// State queries and execution are both forwarded to this help starter.
        /// </summary>
        [NotNull]
        private readonly HelpStarterImpl owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartHelpCommand"/> class
        /// for <see cref="HelpStarterImpl"/>.
        /// </summary>
        internal StartHelpCommand([NotNull] HelpStarterImpl owner) 
        {
            this.owner = owner;
            // OriginalName is the identifier the command is registered under.
            OriginalName = "HelpStarter.StartHelp";
        }

        /// <summary>
        /// Returns state of the command.
        /// </summary>
        /// <param name="context"> Execution context. </param>
        /// <param name="parameters"> Action parameters. </param>
        /// <returns> More verbose information about the command's state. </returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The first parameter must be present and be the help directory as a string or null;
            // any other type fails the cast.
            return owner.GetHelpStarterCommandState((string)parameters[0]);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Same directory argument as for the state query; StartHelp shows a message when no
            // reader or matching file is found.
            owner.StartHelp((string)parameters[0]);
        }
    }
}
