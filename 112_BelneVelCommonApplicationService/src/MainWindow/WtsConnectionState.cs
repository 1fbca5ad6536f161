/*
 * Connection state values, disconnected (0) or connected (1).
 */
namespace BelneVel.Common.ApplicationServices.MainWindow {
  public enum WtsConnectionState {
    Disconnect = 0,
    Connect = 1
  }
}
