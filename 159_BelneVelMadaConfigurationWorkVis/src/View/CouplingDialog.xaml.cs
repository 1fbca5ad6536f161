/*
 * Dialog window for an axis coupling parameters view model, which it keeps, binds as data context
 * and lets close the window.
 */
using System.Windows;
using BelneVel.MadaConfiguration.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    /// <summary>
    /// Interaction logic for CouplingDialog.xaml
    /// </summary>
    public partial class CouplingDialog : Window
    {
        public CouplingDialog(AxisCouplingParametersViewModel viewModel)
        {
            this.ViewModel = viewModel;
            InitializeComponent();
            this.DataContext = viewModel;
            // Calling CloseView on the view model now closes this window.
            viewModel.CloseView = this.Close;
        }

        public AxisCouplingParametersViewModel ViewModel { get; set; }
    }
}
