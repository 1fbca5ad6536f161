/*
 * Kinds of activation that IMainWindow.IsWindowActive checks against: application, content or no
 * dialog.
 */
namespace BelneVel.Common.ApplicationServices.MainWindow {
  public enum ActivationKind {
    Application = 0,
    Content = 1,
    NoDialog = 2
  }
}
