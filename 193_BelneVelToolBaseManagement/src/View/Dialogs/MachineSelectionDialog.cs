using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="MachineSelectionViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class MachineSelectionDialog : OkCancelDialogBase
    {
        public MachineSelectionDialog(MachineSelectionViewModel viewModel) : base(viewModel)
        {
        }
    }
}
