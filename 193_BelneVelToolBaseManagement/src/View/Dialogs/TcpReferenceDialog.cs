using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="TcpReferenceDialogViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class TcpReferenceDialog : OkCancelDialogBase
    {
        public TcpReferenceDialog(TcpReferenceDialogViewModel viewModel) : base(viewModel)
        {
        }
    }
}
