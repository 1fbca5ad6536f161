using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="FrameReferenceDialogViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class FrameReferenceDialog : OkCancelDialogBase
    {
        public FrameReferenceDialog(FrameReferenceDialogViewModel viewModel) : base(viewModel)
        {
        }
    }
}
