using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="ExternalOffsetDriverDialogViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class ExternalOffsetDriverDialog : OkCancelDialogBase
    {
        public ExternalOffsetDriverDialog(ExternalOffsetDriverDialogViewModel viewModel) : base(viewModel)
        {
        }
    }
}
