/*
 * Starts a process by file name with options and optional arguments, which may be null. It also
 * looks up started processes, controls the HMI window and reports process exits.
 */
using System;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Common.ApplicationServices.ProcessStarter {
  public interface IProcessStarter {
    IProcessInfo StartProcess(string fileName, ProcessStarterOptions options, [CanBeNull] string commandLineArguments);

    IProcessInfo GetProcessInfo(string fileName);

    void ControlHMIWindow(WindowCommand command);

    event EventHandler ProcessExited;
  }
}
