/*
 * Runs the update for one ControllerUpdateInformation while reporting progress, and exposes its
 * IProjectHandling; the commands choose either exchange or merge implementations.
 */
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.CellConfiguration.Contracts
{
  public interface IUpdateHandler
  {
    IProjectHandling ProjectHandling { get; }

    void Update( ControllerUpdateInformation updateInfo, IProgressReporter progressReporter );
  }
}
