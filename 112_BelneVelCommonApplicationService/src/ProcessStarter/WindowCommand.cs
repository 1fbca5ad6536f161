/*
 * Commands passed to IProcessStarter.ControlHMIWindow.
 */
namespace BelneVel.Common.ApplicationServices.ProcessStarter {
  public enum WindowCommand {
    Minimize = 0,
    Restore = 1,
    Close = 2
  }
}
