using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="TcpDialogViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class TcpDialog : OkCancelDialogBase
    {
        public TcpDialog(TcpDialogViewModel viewModel) : base(viewModel)
        {
        }
    }
}
