using System;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.AFApplicationCore.View;
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Commands.ProfilesOnDemand
{
    /// <summary>
    ///   Represents a command to stop automatic on-demand profile creation.
    /// </summary>
    public class CancelDynamicProfileCreationCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// Shared by CanExecute and Execute, so both reject a wrong parameter with the same text.
        /// </summary>
        private static readonly string InvalidParameterErrorMessage =
            $"Invalid parameter. {nameof(IOnDemandProfileCreationViewModel)} is expected.";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="CancelDynamicProfileCreationCommand" />.
        /// </summary>
        /// <param name="viewCommandManager">
        ///   Provides all view command instances.
        /// </param>
        public CancelDynamicProfileCreationCommand([NotNull]
                                                   IViewCommandManager viewCommandManager)
        {
            if (viewCommandManager == null)
            {
                throw new ArgumentNullException(nameof(viewCommandManager));
            }

            // Another view command changing state can change whether a cancel is possible, so each
            // change is passed on as CanExecuteChanged.
            viewCommandManager.StateChanged += this.ViewCommandManager_StateChanged;
        }

        #endregion

        #region Public Events

        /// <summary>
        ///   Occurs when the result of <see cref="CanExecute" /> method has changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion

        #region Explicit Interface Methods

        /// <summary>
        ///   Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <returns>
        ///   If <c>true</c>, this command can be executed; otherwise, <c>false</c>.
        /// </returns>
        /// <param name="parameter">
        ///   Data used by the command. If the command does not require data to be passed, this object can
        ///   be set to <langword>null</langword>.
        /// </param>
        /// <exception cref="InvalidOperationException">
        ///   Thrown when the type of data used by the command does not match with the given parameter.
        /// </exception>
        public bool CanExecute(object parameter)
        {
            // A null parameter or any other type throws instead of returning false. Bindings must
            // always supply the view model, even when they only query availability.
            var viewModel = parameter as IOnDemandProfileCreationViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException(InvalidParameterErrorMessage);
            }

            // Cancel is offered only while a creation is running.
            return viewModel.IsBusy;
        }

        /// <summary>
        ///   Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">
        ///   Data used by the command. If the command does not require data to be passed, this object can
        ///   be set to <langword>null</langword>.
        /// </param>
        /// <exception cref="System.InvalidOperationException">
        ///   Thrown when the type of data used by the command does not match with the given parameter.
        /// </exception>
        public void Execute(object parameter)
        {
            IOnDemandProfileCreationViewModel viewModel = parameter as IOnDemandProfileCreationViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException(InvalidParameterErrorMessage);
            }

            // Raised right after cancelling so bound controls query CanExecute again without
            // waiting for another view command to change state.
            viewModel.CancelProfileCreation();

            this.OnCanExecuteChanged();
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Called when the result of <see cref="CanExecute" /> method has changed.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            // If nothing has subscribed, raising the event does nothing.
            this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Eventhandling

        /// <summary>
        ///   Occurs when the state of another view command has changed.
        /// </summary>
        /// <param name="sender">
        ///   Event sender.
        /// </param>
        /// <param name="e">
        ///   Additional arguments.
        /// </param>
        private void ViewCommandManager_StateChanged(object sender, EventArgs e)
        {
            this.OnCanExecuteChanged();
        }

        #endregion
    }
}
