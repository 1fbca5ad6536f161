/*
 * Exposes a read-only boolean flag alongside one void method that receives an IUiDispatcher from
 * the caller.
 */
using BelneVel.CoreUtil.Windows;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  public interface IBestMatchingProfileInspectionManager
  {
    bool IsDialogShouldBeDisplayed { get; }
    void ShowProfileSwitcherDialog(IUiDispatcher uiDispatcher);
  }
}
