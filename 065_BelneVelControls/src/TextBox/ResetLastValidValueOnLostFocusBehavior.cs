using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Controls.TextBox
{
  /// <summary>
  /// Remembers Text whenever it changes while it is valid. Losing the keyboard focus with an
  /// invalid value restores that text and clears the error.
  /// </summary>
  public class ResetLastValidValueOnLostFocusBehavior : Behavior<System.Windows.Controls.TextBox>
  {
    private string lastValidValue;

    protected override void OnAttached()
    {
      base.OnAttached();

      lastValidValue = AssociatedObject.Text;
      AssociatedObject.TextChanged += OnTextChanged;
      AssociatedObject.LostKeyboardFocus += OnLostKeyboardFocus;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.TextChanged -= OnTextChanged;
      AssociatedObject.LostKeyboardFocus -= OnLostKeyboardFocus;
      base.OnDetaching();
    }

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
      if (!System.Windows.Controls.Validation.GetHasError(AssociatedObject))
        lastValidValue = AssociatedObject.Text;
    }

    private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (!System.Windows.Controls.Validation.GetHasError(AssociatedObject))
        return;

      AssociatedObject.Text = lastValidValue;
      var binding = AssociatedObject.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
      if (binding != null)
        System.Windows.Controls.Validation.ClearInvalid(binding);
    }
  }
}
