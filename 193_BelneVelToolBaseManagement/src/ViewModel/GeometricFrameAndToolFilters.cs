/*
 * Bit flags, combinable with OR, that choose which items appear; ShowNothing is zero.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
  using System;

  [Flags]
  public enum GeometricFrameAndToolFilters
  {
    ShowNothing = 0,
    ShowToolTcps = 1,
    ShowGeometricFrames = 16,
    ShowToolTcpsAndGeometricFrames = 17,
    ShowExternalOffsetDrivers = 32,
    /// <summary>
    /// Holds 17 | 32 = 49.
    /// </summary>
    ShowAll = ShowToolTcpsAndGeometricFrames | ShowExternalOffsetDrivers,
  }
}
