/*
 * Shows a given window as a dialog and returns a nullable result.
 */
using System.Windows;

namespace BelneVel.AFApplicationCore.View
{
  public interface IDialogLauncher
  {
    bool? ShowDialog(Window viewToBeShown);
  }
}
