/*
 * Shows the open bundle dialog for a view model and closes it when the view model asks to open or
 * cancel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.BundleManagement.View
{
    /// <summary>
    ///     Interaction logic for OpenBundleDialog.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class OpenBundleDialog
    {
        internal OpenBundleDialog(OpenBundleDialogViewModel viewModel)
        {
            if (viewModel == null) throw new ArgumentNullException(nameof(viewModel));
            // Open sets DialogResult to true and cancel sets it to false before closing, which
            // lets the caller tell the two outcomes apart.
            viewModel.OpenRequest += (sender, e) =>
            {
                DialogResult = true;
                Close();
            };
            viewModel.CancelRequest += (sender, e) =>
            {
                DialogResult = false;
                Close();
            };
            DataContext = viewModel;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            selectedBundleCombo.Focus();
        }
    }
}
