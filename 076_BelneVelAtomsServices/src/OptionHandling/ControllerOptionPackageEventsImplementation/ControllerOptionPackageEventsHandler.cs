using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using System;

namespace BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation
{
    /// <summary>
    /// Class to notify the  controller option package operations like adding or removing.
    /// </summary>
    public class ControllerOptionPackageEventsHandler : IControllerOptionPackageEventsHandler
    {
        #region Constructors

        /// <summary>
        /// Implementation of the yet often used singleton feature for the mediator create one static
        /// instance.
        /// </summary>
        private static readonly Lazy<ControllerOptionPackageEventsHandler> lazy =
            new Lazy<ControllerOptionPackageEventsHandler>(() => new ControllerOptionPackageEventsHandler());

        #endregion Constructors

        #region Events

        /// <summary>
        /// Reports the successful execution of an operation for adding or removing a controller option package.
        /// </summary>
        public event EventHandler<ControllerOptionPackageEventsArgs> ControllerOptionPackageOperationExecuted;

        #endregion Events

        #region Public Events Handler Methods

        #region RaiseControllerOptionPackageEvents

        /// <summary>
        /// Raises the <see cref="ControllerOptionPackageOperationExecuted"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="ControllerOptionPackageEventsArgs"/> holding the data for the event.</param>
        public void RaiseControllerOptionPackageEvents(object sender, ControllerOptionPackageEventsArgs e)
        {
            // The event is raised through InvokeSafe rather than a direct invoke, so raising it
            // while no handler is subscribed does not fail on a null delegate.
            ControllerOptionPackageOperationExecuted.InvokeSafe(sender, e);
        }

        #endregion RaiseControllerOptionPackageEvents

        #region Instance

        /// <summary>
        /// Returns an instance of this type for subscription purposes.
        /// </summary>
        public static IControllerOptionPackageEventsHandler Instance
        {
            // The Lazy wrapper creates the single shared instance on first access. Every
            // subscriber and raiser gets the same object, so handlers registered through Instance
            // see all raised events.
            get { return lazy.Value; }
        }

        #endregion Instance

        #endregion Public Events Handler Methods
    }
}
