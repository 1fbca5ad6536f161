namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using BelneVel.CoreUtil.Attributes;

  [ExcludeFromAutomaticTest]
  /// <summary>
  /// provide a convenient way to edit your grid(list)
  /// </summary>
  public partial class EditGrid : ListView
  {
    /// <summary>
    /// ctor of the EditGrid 
    /// </summary>
    public EditGrid()
    {
      InitializeComponent();

      this.RequestBringIntoView += OnRequestBringIntoView;
    }

    private static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      // Marking the request handled stops enclosing ScrollViewers from scrolling to a row when it
      // is focused or selected.
      e.Handled = true;
    }

    /// <summary>
    /// event method, when the down key is released
    /// </summary>
    /// <param name="sender">data from the ssafty list</param>
    /// <param name="e">the event information</param>
    private void OnEditGridKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Down)
      {
        // When a row has focus, the ListView's own key handling already moves the selection, so
        // this step acts only when focus is elsewhere.
        if (Keyboard.FocusedElement is ListViewItem)
        {
          return;
        }

        // Stops at the last row.
        if (this.SelectedIndex < this.Items.Count - 1)
        {
          ++this.SelectedIndex;
          Keyboard.Focus((ListViewItem)this.ItemContainerGenerator.ContainerFromItem(this.SelectedItem));
        }
      }
    }

    private void OnListViewIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // A list that becomes disabled drops its selection.
      if (!(bool)e.NewValue)
      {
        ((ListView)sender).UnselectAll();
      }
    }
  }
}
