using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BelneVel.EditorsAdapter.Common
{
  /// <summary>
  /// The editor's part of the main status bar: line, column, offset, selection length and encoding of the
  /// current editor, bound to the <see cref="AutomationFrameworkStatusBar"/> set as data context.
  /// </summary>
  public class EditorStatusBarPanel : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EditorStatusBarPanel"/> class.
    /// </summary>
    public EditorStatusBarPanel()
    {
      var panel = new StackPanel { Orientation = Orientation.Horizontal };
      foreach (string property in new[] { "Line", "Column", "Offset", "SelectionLength", "Encoding" })
      {
        var text = new TextBlock { MinWidth = 70, Margin = new Thickness(4, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };
        text.SetBinding(TextBlock.TextProperty, new Binding(property));
        panel.Children.Add(text);
      }

      this.Content = panel;
    }
  }
}
