/*
 * Log severity levels; Information is a second name for Info, and both are 0.
 */
namespace BelneVel.Common.ApplicationServices.Messaging {
  public enum LogSeverity {
    Info = 0,
    Information = Info,
    Warning = 1,
    Error = 2,
    Debug = 3
  }
}
