/*
 * Declares shared types for segment detection: where an offset normal is taken from, how detection
 * values are derived from a slider, which segment kinds to detect, and where a position lies in a
 * segment.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using LANDALIA.klib.kdist;
using UX.LanviTix.ProcessLayer.kLibModules;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using Point = System.Windows.Point;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
  public enum NormalAsOffsetReference
  {
    NormalR,
    NormalL,
    Bisector
  }

  public interface IDetectionValues
  {
    void GetDetectionValues(out double divergence, out double cpTolerance, double sliderValue);
  }

  /// <summary>
  /// Each mode is its own bit, so modes can be combined; for example, Lin | Circ is 3.
  /// </summary>
  [Flags]
  public enum DetectionMode
  {
    None = 0,
    Lin = 1 << 0,
    Circ = 1 << 1,
    Spline = 1 << 2,
  }

  internal enum PositionInSegment
  {
    Start,
    Intermediate,
    End
  }
}
