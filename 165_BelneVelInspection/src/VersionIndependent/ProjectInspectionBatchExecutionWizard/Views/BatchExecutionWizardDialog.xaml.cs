namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using Controls.Wizard.Contracts;

    /// <summary> The interaction logic of the BatchExecution dialog. </summary>
    public partial class BatchExecutionWizardDialog : IWizardView
    {
        /// <summary> Is used to decide whether the dialog rsult should be send. </summary>
        private bool closeWasRequestedByModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionWizardDialog"/> class.
        /// This instance prepares the window used for the batch execution.
        /// </summary>
        /// <param name="wizard">The wizard used during runtime of the batch execution dialog.</param>
        public BatchExecutionWizardDialog(IWizard wizard)
        {
            // The DataContext is set before InitializeComponent, so bindings find the view model
            // on their first evaluation.
            var wizardViewModel = new Controls.Wizard.WizardViewModel(this, wizard);
            DataContext = wizardViewModel;

            this.InitializeComponent();

            this.Unloaded += this.OnUnloaded;
            this.Loaded += this.OnWindowLoaded;
            Closing += this.OnClosing;

            // Child dialogs are owned by this window, so they stay in front of it and block it
            // while they are shown.
            wizard.ShowDialog = window =>
            {
                window.Owner = this;
                return window.ShowDialog();
            };
        }

        /// <summary> Closes the wizard view with the given dialog result. </summary>
        /// <param name="dialogResult"> The dialog result of the wizard view. </param>
        public void Close(bool dialogResult)
        {
            // The flag has to be set before Close, because Close raises Closing at once and
            // OnClosing would otherwise treat this as a user close.
            closeWasRequestedByModel = true;

            DialogResult = dialogResult;

            this.Close();
        }

        /// <summary>
        /// Called if the user wants to close the dialog and stops the closing if command can not be executed.
        /// </summary>
        /// <param name="sender">The reference to the calling object.</param>
        /// <param name="e">Parameter containing event data.</param>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // if close was triggered by user
            if (!closeWasRequestedByModel)
            {
                // Only closes started by the user reach this point. The view model's cancel runs
                // first, and closing is then vetoed if the page forbids cancelling.
                var wizardViewModel = DataContext as Controls.Wizard.WizardViewModel;

                if (wizardViewModel == null)
                {
                    return;
                }

                // execute cancel command
                wizardViewModel.OnCancel();

                // never cancel if cancel is not allowed
                if (!wizardViewModel.CurrentPage.CanDoCancel)
                {
                    // While a run is active, the window cannot be closed by the user.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Called when the control is unloaded.
        /// This will dispose the view model.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="routedEventArgs">The routed event arguments.</param>
        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            (DataContext as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Called when the window is loaded.
        /// This will execute the <see cref="Controls.Wizard.WizardViewModel.OnLoaded"/> routine.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="routedEventArgs">The routed event arguments.</param>
        private void OnWindowLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var viewModel = DataContext as Controls.Wizard.WizardViewModel;
            viewModel?.OnLoaded();
        }
    }
}
