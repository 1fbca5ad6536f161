using System.Windows.Controls;
using BelneVel.Diff.ViewModels;

namespace BelneVel.Diff.Views
{
    /// <summary>
    /// Editor window content showing a comparison result.
    /// </summary>
    public class DiffControlView : UserControl
    {
        public DiffControlView(DiffControlViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
