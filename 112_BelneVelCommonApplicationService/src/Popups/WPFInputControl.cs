using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneVel.Common.ApplicationServices.Popups {
  /// <summary>
  /// A WPF element as the input control a popup (keyboard, list selector, tool tip) belongs to. Two instances are
  /// equal when they wrap the same element.
  /// </summary>
  public class WPFInputControl : IInputControl {
    private EventHandler boundsChanged;

    public WPFInputControl(UIElement control) {
      this.Control = control ?? throw new ArgumentNullException(nameof(control));
    }

    /// <summary>The wrapped element.</summary>
    public UIElement Control { get; }

    /// <summary>The area of the element on the screen; empty while it is not shown.</summary>
    public Rect Bounds {
      get {
        if (!Control.IsVisible || PresentationSource.FromVisual(Control) == null) {
          return Rect.Empty;
        }
        return new Rect(Control.PointToScreen(new Point(0, 0)), Control.RenderSize);
      }
    }

    /// <summary>Raised when the layout of the element is updated (it may have moved or changed its size).</summary>
    public event EventHandler BoundsChanged {
      add {
        if (boundsChanged == null) {
          Control.LayoutUpdated += OnControlLayoutUpdated;
        }
        boundsChanged += value;
      }
      remove {
        boundsChanged -= value;
        if (boundsChanged == null) {
          Control.LayoutUpdated -= OnControlLayoutUpdated;
        }
      }
    }

    public bool HasFocus => Control.IsKeyboardFocusWithin;

    public bool IsEnabledAndVisible => Control.IsEnabled && Control.IsVisible;

    /// <summary>Text boxes and editable combo boxes take typed input.</summary>
    public bool IsSuitableEditControl =>
      (Control is TextBox textBox && !textBox.IsReadOnly) || (Control is ComboBox comboBox && comboBox.IsEditable);

    public string Text {
      get {
        switch (Control) {
          case TextBox textBox: return textBox.Text;
          case ComboBox comboBox: return comboBox.Text;
          case ContentControl contentControl: return contentControl.Content?.ToString();
          case TextBlock textBlock: return textBlock.Text;
          default: return null;
        }
      }
      set {
        switch (Control) {
          case TextBox textBox: textBox.Text = value; break;
          case ComboBox comboBox: comboBox.Text = value; break;
          case ContentControl contentControl: contentControl.Content = value; break;
          case TextBlock textBlock: textBlock.Text = value; break;
        }
      }
    }

    public void Focus() {
      Control.Focus();
    }

    public void SelectAllText() {
      (Control as TextBoxBase)?.SelectAll();
    }

    /// <summary>
    /// The keyboard the element asks for through its <see cref="FrameworkElement.Tag"/> (a <see cref="PopupKeyboardTypes"/>);
    /// otherwise the alphanumeric keyboard for edit controls and none for the others.
    /// </summary>
    public PopupKeyboardTypes DetectKeyboardType() {
      if ((Control as FrameworkElement)?.Tag is PopupKeyboardTypes requested) {
        return requested;
      }
      return IsSuitableEditControl ? PopupKeyboardTypes.Alpha : PopupKeyboardTypes.NoKeyboard;
    }

    public bool Equals(IInputControl other) {
      return other is WPFInputControl wpfInputControl && ReferenceEquals(wpfInputControl.Control, Control);
    }

    public override bool Equals(object obj) {
      return Equals(obj as IInputControl);
    }

    public override int GetHashCode() {
      return Control.GetHashCode();
    }

    private void OnControlLayoutUpdated(object sender, EventArgs e) {
      boundsChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
