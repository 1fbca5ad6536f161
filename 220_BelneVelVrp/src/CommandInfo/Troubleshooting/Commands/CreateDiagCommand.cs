using System;
using JetBrains.Annotations;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.CommandInfo.Troubleshooting.Commands;
using Syritia.Components;

namespace BelneVel.Vrp.CommandInfo.Troubleshooting.Commands
{
    /// <summary>
    /// Represents the <see cref="IDiagProvider.CreateDiag"/> command.
    /// </summary>
    public class CreateDiagCommand : Command
    {
        /// <summary>
        /// State queries and execution are both forwarded to this provider.
        /// </summary>
        [NotNull]
        private readonly DiagProviderImpl owner;

        /// <summary>
        /// Internal so that only the provider creates it; OriginalName is the identifier the
        /// command is registered under.
        /// </summary>
        internal CreateDiagCommand([NotNull] DiagProviderImpl owner)
        {
            this.owner = owner;
            OriginalName = "DiagProvider.CreateDiag";
        }

        /// <summary>
        /// Returns state of the command.
        /// </summary>
        /// <param name="context"> Execution context. </param>
        /// <param name="parameters"> Action parameters. </param>
        /// <returns> More verbose information about the command's state. </returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Context and parameters are ignored; the state depends only on the log file.
            return owner.GetCreateDiagCommandState();
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Opens the save dialog and copies the log on confirmation.
            owner.CreateDiag();
        }
    }
}
