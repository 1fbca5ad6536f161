/*
 * WPF window whose bindings read the given ProgressDialog as their data context.
 */
using System.Windows;

namespace LanviTix.Progress
{
    internal partial class ProgressDialogView
    {
        public ProgressDialogView(ProgressDialog viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
