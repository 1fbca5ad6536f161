/*
 * Commits a TextBox's Text binding to its source when Return is released. It skips the update
 * while a validation error is shown or when Text has no binding.
 */
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Controls.TextBox
{
  public class UpdateSourceOnReturnBehavior: Behavior<System.Windows.Controls.TextBox>
  {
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
      if (e.Key == Key.Return || e.Key == Key.Return)
      {
        var bindingExpression = AssociatedObject.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
        // A value that failed validation stays in the TextBox and never reaches the bound source.
        if (System.Windows.Controls.Validation.GetHasError(AssociatedObject))
          return;

        if (bindingExpression != null)
          bindingExpression.UpdateSource();
      }
    }
  }
}
