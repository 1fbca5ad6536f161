/*
 * Code-behind for the preview dialog. The parameterless constructor leaves DataContext unset, and
 * the other one binds a PrintPreviewViewModel after the XAML is loaded.
 */
using BelneVel.Controls.DialogBase;

namespace BelneVel.PrintManager.Dialog
{
    /// <summary>
    /// Interaction logic for PrintPreview.xaml
    /// </summary>
    public partial class PrintPreview : DialogBase
    {
        public PrintPreview()
        {
            InitializeComponent();
        }

        public PrintPreview(PrintPreviewViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
