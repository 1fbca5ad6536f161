/*
 * Passes the window to TheApplication.ShowWpfDialog and returns that call's result.
 */
using System.Windows;

namespace BelneVel.AFApplicationCore.View
{
  public class DialogLauncher : IDialogLauncher
  {
    public bool? ShowDialog(Window viewToBeShown)
    {
      return TheApplication.ShowWpfDialog(viewToBeShown);
    }
  }
}
