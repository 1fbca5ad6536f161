using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="PhysicalObjectDialogViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class PhysicalObjectDialog : OkCancelDialogBase
    {
        public PhysicalObjectDialog(PhysicalObjectDialogViewModel viewModel) : base(viewModel)
        {
        }
    }
}
