/*
 * Flags for starting a process; they combine, so MinimizeHMI | StartMinimized is 0x11.
 */
using System;

namespace BelneVel.Common.ApplicationServices.ProcessStarter {
  [Flags]
  public enum ProcessStarterOptions {
    None = 0,
    MinimizeHMI = 0x01,
    MayNotExist = 0x02,
    StartNormal = 0x08,
    StartMinimized = 0x10
  }
}
