using System.Windows;
using BelneVel.Diff.ViewModels;

namespace BelneVel.Diff.Views
{
    /// <summary>
    /// Modal compare/merge dialog bound to its view model.
    /// </summary>
    public class DiffDialog : Window
    {
        public DiffDialog(DiffDialogViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
