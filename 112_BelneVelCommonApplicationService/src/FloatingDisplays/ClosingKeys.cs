/*
 * Flags for the keys that close a floating display; they combine, so Default is 0x07.
 */
using System;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays {
  [Flags]
  public enum ClosingKeys {
    None = 0,
    Escape = 0x01,
    Return = 0x02,
    Tab = 0x04,

    Default = Escape | Return | Tab,
  }
}
