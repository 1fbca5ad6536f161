using System;
using BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation;

namespace BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces
{
    /// <summary>
    /// Interface for a eventhandler for OptionPackageEvents. The Application needs for the option package operation implementation an object
    /// which extends from <see cref="OptionPackageEventsArgs"/> and implements the <see cref="IOptionPackageEventsHandler"/> interface.
    /// </summary>
    public interface IOptionPackageEventsHandler
    {
        /// <summary>
        /// The event that is fired after an option package operation is executed.
        /// </summary>
        event EventHandler<OptionPackageEventsArgs> OptionPackageOperationExecuted;

        /// <summary>
        /// This method is executed inside the option package operation and fires the
        /// specified eventhandler.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The args.</param>
        void RaiseOptionPackageEvents(object sender, OptionPackageEventsArgs e);        
    }
}
