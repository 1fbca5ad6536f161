/*
 * Hooks the TextBox's MouseDoubleClick while the behavior is attached and selects all of its text
 * on each double click. OnDetaching unhooks the handler, so a detached box keeps no handler.
 */
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Controls.TextBox
{
  /// <summary>
  /// Selects the whole text on a double click.
  /// </summary>
  public class SelectAllOnDoubleClickBehavior : Behavior<System.Windows.Controls.TextBox>
  {
    protected override void OnAttached()
    {
      base.OnAttached();

      AssociatedObject.MouseDoubleClick += OnMouseDoubleClick;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.MouseDoubleClick -= OnMouseDoubleClick;
      base.OnDetaching();
    }

    private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      AssociatedObject.SelectAll();
      // Marks the click handled so later handlers see it as done.
      e.Handled = true;
    }
  }
}
