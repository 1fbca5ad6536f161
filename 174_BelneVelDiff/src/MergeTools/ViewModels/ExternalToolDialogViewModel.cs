/*
 * Holds the file path header and the cancel and finish commands that an external tool dialog binds
 * to.
 */
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Diff.MergeTools.ViewModels
{
    public class ExternalToolDialogViewModel
    {
        public RelayCommand CancelProcessCommand { get; set; }
        public string FilePathHeader { get; set; }
        public RelayCommand FinishProcessCommand { get; set; }
    }
}
