using System;
using System.ComponentModel;
using System.Windows;
using BelneVel.Controls.Wizard;
using BelneVel.Controls.Wizard.Contracts;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views
{
    /// <summary>
    /// Interaction logic for ManagementWizardDialog.xaml
    /// </summary>
    public partial class ManagementWizardDialog : Window, IWizardView
    {
        private bool closeWasRequestedByModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementWizardDialog"/> class.
        /// </summary>
        /// <param name="wizard">The wizard.</param>
        public ManagementWizardDialog(IWizard wizard)
        {
            var wizardViewModel = new WizardViewModel(this, wizard);
            DataContext = wizardViewModel;

            // The data context is set before InitializeComponent so bindings resolve against the
            // wizard view model from the start.
            InitializeComponent();

            Unloaded += OnUnloaded;
            Loaded += OnWindowLoaded;
            Closing += OnClosing;

            // Child dialogs opened by the wizard are owned by this window so they stay in front of
            // it and close with it.
            wizard.ShowDialog = window => { window.Owner = this; return window.ShowDialog(); };
        }

        public void Close(bool dialogResult)
        {
            // The flag must be set before Close so OnClosing skips the cancel handling for
            // model-initiated closes.
            closeWasRequestedByModel = true;
            DialogResult = dialogResult;
            Close();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (!closeWasRequestedByModel)
            {
                // Only prevent closing if the close was not initiated by the model
                var wizardViewModel = DataContext as WizardViewModel;
                if (wizardViewModel != null)
                {
                    // A user close counts as a cancel; the window closes only if the current page
                    // allows cancelling.
                    wizardViewModel.OnCancel();
                    // Don't allow the window to be closed if the wizard disallows the user to cancel wizard
                    if (wizardViewModel.CurrentPage.CanDoCancel)
                    {
                        return;
                    }
                    e.Cancel = true;
                }
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var disposable = DataContext as IDisposable;
            if (disposable != null)
            {
                // The view model is disposed on unload, so the window cannot be reused after it
                // leaves the visual tree.
                disposable.Dispose();
            }
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            var wizardViewModel = DataContext as WizardViewModel;
            if (wizardViewModel != null)
            {
                wizardViewModel.OnLoaded();
            }
        }
    }
}
