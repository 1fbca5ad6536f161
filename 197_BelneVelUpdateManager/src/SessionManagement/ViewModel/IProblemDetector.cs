/*
 * Maps one UpdateTargetViewModel to a RolloutProblemViewModel.
 */
using BelneVel.UpdateManager.MainWindow.ViewModel;

namespace BelneVel.UpdateManager.SessionManagement.ViewModel
{
    public interface IProblemDetector
    {
        RolloutProblemViewModel DetectProblem(UpdateTargetViewModel targetViewModel);
    }
}
