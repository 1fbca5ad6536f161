/*
 * Code-behind for a parameter list that makes the owning inspection step selected whenever one of
 * its parameter items raises the focus handler.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Controls {
    using ViewModels.Adapters;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ParameterListControl : UserControl {
        public ParameterListControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Follows sender to its DataContext and then to the adapter's Parent; a type mismatch at
        /// any step ends the handler.
        /// </summary>
        private void SelectInspectionStepOnFocus(object sender, RoutedEventArgs e) {
            var listBoxItem = sender as FrameworkElement;
            if(listBoxItem == null) {
                return;
            }

            var parameterAdapter = listBoxItem.DataContext as ParameterAdapter;
            if(parameterAdapter == null) {
                return;
            }

            var inspectionStepAdapter = parameterAdapter.Parent as InspectionStepAdapter;
            // The IsSelected check skips the write when already selected.
            if(inspectionStepAdapter != null && !inspectionStepAdapter.IsSelected) {
                inspectionStepAdapter.IsSelected = true;
            }
        }
    }
}
