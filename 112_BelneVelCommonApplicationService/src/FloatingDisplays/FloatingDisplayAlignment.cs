/*
 * Horizontal bits (mask 0x03) and vertical bits (mask 0x30) share one value. For example, Left |
 * Bottom is 0x21, and 0x21 & HorizontalMask gives Left. A value of zero is centered on both axes.
 */
using System;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays {
  [Flags]
  public enum FloatingDisplayAlignment {
    HCenter = 0x00,
    Left = 0x01,
    Right = 0x02,

    HorizontalMask = 0x03,
    InvalidHorizontal = 0x03,

    VCenter = 0x00,
    Top = 0x10,
    Bottom = 0x20,

    VerticalMask = 0x30,
    InvalidVertical = 0x30
  }
}
