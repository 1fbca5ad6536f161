/*
 * Lets the Esc key undo an invalid edit in a TextBox. Each key release other than Esc records the
 * text, but only while the TextBox has no validation error. When an error is shown, Esc puts the
 * recorded text back, clears the error on the Text binding and selects everything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Controls.TextBox
{
  public class ResetLastValidValueOnEscBehavior: Behavior<System.Windows.Controls.TextBox>
  {
    /// <summary>
    /// Null until the first non-Esc key release that happens while there is no error.
    /// </summary>
    private string lastValidValue;

    protected override void OnAttached()
    {
      base.OnAttached();

      AssociatedObject.KeyUp += OnKeyUp;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.KeyUp -= OnKeyUp;
      base.OnDetaching();
    }

    private void OnKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        if (System.Windows.Controls.Validation.GetHasError(AssociatedObject))
        {
          AssociatedObject.Text = lastValidValue;
          System.Windows.Controls.Validation.ClearInvalid(AssociatedObject.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty));
          AssociatedObject.SelectAll();
        }
      }
      else
      {
        if (System.Windows.Controls.Validation.GetHasError(AssociatedObject))
          return;

        lastValidValue = AssociatedObject.Text;
      }
    }
  }
}
