using System;

namespace BelneVel.Common.ApplicationServices.Popups {
  /// <summary>
  /// Keyboard requested for an input control: one type (low bits), options of that type and common options.
  /// </summary>
  [Flags]
  public enum PopupKeyboardTypes {
    NoKeyboard = 0x000,
    Alpha = 0x001,
    Numeric = 0x002,
    /// <summary>All type bits; as a type it means: ask the control which keyboard it needs.</summary>
    MaskType = 0x00F,

    NumericOptionNoDot = 0x010,
    NumericOptionNoSign = 0x020,
    NumericOptionUpDownEnabled = 0x040,
    NumericOptionUpDownIncDec = 0x080,
    MaskTypeOptions = 0x0F0,

    CommonOptionObserveBounds = 0x100,
  }
}
