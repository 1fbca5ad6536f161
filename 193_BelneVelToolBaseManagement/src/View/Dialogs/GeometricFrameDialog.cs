using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.ToolBaseManagement.ViewModel.Dialogs;

namespace BelneVel.ToolBaseManagement.View.Dialogs
{
    /// <summary>
    /// OK/Cancel dialog over a <see cref="GeometricFrameDialogViewModel"/>; OK closes it with DialogResult true.
    /// </summary>
    public class GeometricFrameDialog : OkCancelDialogBase
    {
        public GeometricFrameDialog(GeometricFrameDialogViewModel viewModel) : base(viewModel)
        {
        }
    }
}
