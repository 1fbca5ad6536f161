namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs
{
    using System;
    using System.Linq;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs;

    using JetBrains.Annotations;

    /// <summary>
    /// The CheckFileExistenceCommand.
    /// </summary>
    public class CheckFileExistenceCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the dialogViewModel <see cref="DialogViewModelBase"/>.
        /// </summary>
        private readonly DialogViewModelBase dialogViewModel;

        #endregion Fields

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckFileExistenceCommand"/> class.
        /// </summary>
        /// <param name="dialogViewModel">
        /// The dialog view model.
        /// </param>
        public CheckFileExistenceCommand([NotNull] DialogViewModelBase dialogViewModel)
        {
            if (dialogViewModel == null)
            {
                throw new ArgumentNullException("dialogViewModel");
            }

            this.dialogViewModel = dialogViewModel;
        }

        #endregion Construction and Finalization

        #region Public methods

        /// <summary>
        /// Executes a check on the existence of a file to control the visibility
        /// of a warning message concerning the override behaviour.
        /// </summary>
        public override void Execute()
        {
            // The match is exact and ordinal, so names that differ only in letter case do not show
            // the warning.
            this.dialogViewModel.IsOverrideWarningVisible =
               this.dialogViewModel.ExistingDisplayNames.Contains(this.dialogViewModel.FileName);
        }
        #endregion Public methods
    }
}
