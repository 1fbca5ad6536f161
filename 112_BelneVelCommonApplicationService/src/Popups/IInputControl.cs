/*
 * An input control as seen by popups: its bounds and their change event, focus, text access and
 * selection, and the popup keyboard type it needs. Equality lets two instances be compared.
 */
using System;
using System.Windows;

namespace BelneVel.Common.ApplicationServices.Popups {
  public interface IInputControl : IEquatable<IInputControl> {
    Rect Bounds { get; }

    event EventHandler BoundsChanged;

    void Focus();

    bool HasFocus { get; }

    bool IsEnabledAndVisible { get; }

    bool IsSuitableEditControl { get; }

    void SelectAllText();

    string Text { get; set; }

    PopupKeyboardTypes DetectKeyboardType();
  }
}
