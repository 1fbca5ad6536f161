/*
 * A started process, with its file name, start options and running state, which can be ended by a
 * chosen method.
 */
namespace BelneVel.Common.ApplicationServices.ProcessStarter {
  public interface IProcessInfo {
    string FileName { get; }

    ProcessStarterOptions Options { get; }

    bool IsRunning { get; }

    void End(ProcessEndMethod method);
  }
}
