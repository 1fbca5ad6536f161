using System;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Cell of the 3x3 layout of an area: one vertical part (Top, center, Bottom) combined with one
  /// horizontal part (Left, center, Right). The center of either direction is no bit (value 0).
  /// </summary>
  [Flags]
  public enum LayoutPosition {
    HCenter = 0,
    Left = 1,
    Right = 2,
    Top = 4,
    Bottom = 8,

    HorizontalMask = Left | Right,
    VerticalMask = Top | Bottom,

    /// <summary>The middle cell.</summary>
    Center = HCenter,

    /// <summary>Where a key shows its icon: the middle cell.</summary>
    Icon = Center,

    /// <summary>Text below the icon: bottom row, middle column.</summary>
    Below = Bottom,
  }
}
