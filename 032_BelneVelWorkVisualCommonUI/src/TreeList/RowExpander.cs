namespace BelneVel.WorkVisualCommonUI.TreeList
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Expander control for the rows of the tree list.
  /// </summary>
  public class RowExpander : Control
  {
    static RowExpander()
    {
      // Makes WPF look up the default style keyed by this type in the theme resources.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RowExpander), new FrameworkPropertyMetadata(typeof(RowExpander)));
    }
  }
}
