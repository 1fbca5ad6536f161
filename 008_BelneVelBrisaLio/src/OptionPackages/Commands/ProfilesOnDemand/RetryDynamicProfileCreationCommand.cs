using System;
using System.Threading.Tasks;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.AFApplicationCore.View;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand;
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Commands.ProfilesOnDemand
{
    /// <summary>
    ///   Represents a command for try to resume on-demand profile creation.
    /// </summary>
    public class RetryDynamicProfileCreationCommand : ICommand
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
        ///   Initializes a new instance of the <see cref="RetryDynamicProfileCreationCommand" />.
        /// </summary>
        /// <param name="viewCommandManager">
        ///   Provides all view command instances.
        /// </param>
        public RetryDynamicProfileCreationCommand([NotNull]
                                                  IViewCommandManager viewCommandManager)
        {
            if (viewCommandManager == null)
            {
                throw new ArgumentNullException(nameof(viewCommandManager));
            }

            // Each state change of another view command prompts controls to query CanExecute
            // again.
            viewCommandManager.StateChanged += this.ViewCommandManager_StateChanged;
        }

        #endregion

        #region Public Events

        /// <summary>
        ///   Occurs when the result of <see cref="CanExecute" /> method has changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion

        #region Methods

        /// <summary>
        ///   Called when the result of <see cref="CanExecute" /> method has changed.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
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

        #region Explicit Interface Methods

        /// <summary>
        ///   Determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">
        ///   Data used by the command. If the command does not require data to be passed, this object can
        ///   be set to <langword>null</langword>.
        /// </param>
        /// <returns>
        ///   If <c>true</c>, this command can be executed; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(object parameter)
        {
            var viewModel = parameter as IOnDemandProfileCreationViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException(InvalidParameterErrorMessage);
            }

            // Retry is unavailable while a creation runs, and before any attempt has stored a
            // result.
            if (viewModel.IsBusy || viewModel.LastProfileCreationResult == null)
            {
                return false;
            }

            // Any stored result other than Success enables retry, whether the attempt failed or
            // was cancelled.
            return viewModel.LastProfileCreationResult.Result != OnDemandOptionProfileCreationResult.Success;
        }

        /// <summary>
        ///   Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">
        ///   Data used by the command. If the command does not require data to be passed, this object can
        ///   be set to <langword>null</langword>.
        /// </param>
        public async void Execute(object parameter)
        {
            var viewModel = parameter as IOnDemandProfileCreationViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException(InvalidParameterErrorMessage);
            }

            Task<OnDemandOptionProfileCreationResult> task = viewModel.StartAutomaticOnDemandProfileCreation();
            // Raised before awaiting, so controls query CanExecute while the task is still
            // running.
            this.OnCanExecuteChanged();

            // Resumes on the captured context, so the later CanExecuteChanged is raised there.
            // Because Execute is async void, a fault in the task is rethrown on that context and
            // never reaches the caller.
            await task.ConfigureAwait(true);

            // Raised again once the task completes, because a new result may allow a retry.
            this.OnCanExecuteChanged();
        }

        #endregion
    }
}
