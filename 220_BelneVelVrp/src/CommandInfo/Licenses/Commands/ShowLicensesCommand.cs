using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.CommandInfo.Licenses.Commands;

namespace BelneVel.Vrp.CommandInfo.Licenses.Commands
{
    /// <summary>
    /// Represents the <see cref="ILicensesProvider.ShowLicenses"/> 
    /// command.
    /// </summary>
    public class ShowLicensesCommand : Command
    {
        /// <summary>
        /// State queries and execution are both forwarded to this provider.
        /// </summary>
        [NotNull]
        private readonly LicensesProviderImpl owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowLicensesCommand"/> class
        /// for <see cref="LicensesProviderImpl"/>.
        /// </summary>
        internal ShowLicensesCommand([NotNull] LicensesProviderImpl owner) 
        {
            this.owner = owner;
            // OriginalName is the identifier the command is registered under.
            OriginalName = "LicenseProvider.ShowLicenses";
        }

        /// <summary>
        /// Returns state of the command.
        /// </summary>
        /// <param name="context"> Execution context. </param>
        /// <param name="parameters"> Action parameters. </param>
        /// <returns> More verbose information about the command's state. </returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The first parameter must be present and be the licence directory as a string or
            // null; any other type fails the cast.
            return owner.GetLicStarterCommandState((string)parameters[0]);  
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Same directory argument as for the state query, resolved again at execution time.
            owner.ShowLicenses((string)parameters[0]);
        }
    }
}
