using System;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation
{
    /// <summary>
    /// Class handles all option package events and calls the raised events.
    /// </summary>
    public class OptionPackageEventsHandler : IOptionPackageEventsHandler
    {
        /// <summary>
        /// One handler is shared by the whole process; Lazy builds it on first access in a
        /// thread-safe way.
        /// </summary>
        private static readonly Lazy<OptionPackageEventsHandler> lazy = new Lazy<OptionPackageEventsHandler>(() => new OptionPackageEventsHandler());
        /// <summary>
        /// Occurs when an option package operation was executed.
        /// </summary>
        public event EventHandler<OptionPackageEventsArgs> OptionPackageOperationExecuted;
        
        /// <summary>
        /// Raises the option package events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OptionPackageEventsArgs" /> instance containing the event data.</param>
        public void RaiseOptionPackageEvents(object sender, OptionPackageEventsArgs e)
        {
            // Raising with no subscribers is intended not to throw.
            this.OptionPackageOperationExecuted.InvokeSafe(sender, e);
        }
        
        public static IOptionPackageEventsHandler Instance
        {
            get { return lazy.Value; }
        }
    }
}
