using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Merge.UI
{
  /// <summary>
  /// A special treeview item behavior that brings a selected item into view.
  /// </summary>
  public class MergeTreeViewItemBehavior
  {
    /// <summary>
    /// The bring into view when selected property
    /// </summary>
    public static readonly DependencyProperty BringIntoViewWhenSelectedProperty =
      DependencyProperty.RegisterAttached("BringIntoViewWhenSelected", typeof(bool), typeof(MergeTreeViewItemBehavior), new UIPropertyMetadata(false, OnBringIntoViewWhenSelectedChanged));

    /// <summary>
    /// Gets the bring into view when selected.
    /// </summary>
    /// <param name="treeViewItem">The tree view item.</param>
    /// <returns></returns>
    public static bool GetBringIntoViewWhenSelected(TreeViewItem treeViewItem)
    {
      return (bool)treeViewItem.GetValue(BringIntoViewWhenSelectedProperty);
    }

    /// <summary>
    /// Sets the bring into view when selected.
    /// </summary>
    /// <param name="treeViewItem">The tree view item.</param>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public static void SetBringIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
    {
      treeViewItem.SetValue(BringIntoViewWhenSelectedProperty, value);
    }

    /// <summary>
    /// Called when [bring into view when selected changed].
    /// </summary>
    /// <param name="depObj">The dep object.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private static void OnBringIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      // The property only has an effect on TreeViewItem elements. On anything else it is stored
      // but ignored.
      TreeViewItem item = depObj as TreeViewItem;
      if (item == null)
      {
        return;
      }

      // A non-bool value is ignored rather than cast, which avoids an exception here.
      if (!(e.NewValue is bool))
      {
        return;
      }

      // This runs only when the value changes. Keeping it true does not scroll again, and setting
      // it to false does nothing.
      if ((bool)e.NewValue)
      {
        // Scrolling happens immediately. Because of this, setting the value to true in a style
        // trigger brings each newly matching item into view.
        item.BringIntoView();
      }
    }
  }
}
