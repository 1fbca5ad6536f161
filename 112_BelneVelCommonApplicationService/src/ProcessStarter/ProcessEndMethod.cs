/*
 * Ways to end a process, passed to IProcessInfo.End.
 */
namespace BelneVel.Common.ApplicationServices.ProcessStarter {
  public enum ProcessEndMethod {
    CloseWindow = 0,
    Close = 1,
    Kill = 2
  }
}
