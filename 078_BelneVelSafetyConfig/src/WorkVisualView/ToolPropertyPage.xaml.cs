namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using BelneVel.CoreUtil.Attributes;
  using BelneVel.SafetyConfig.ViewModel;
  using BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel;
  using BelneVel.SafetyConfig.WorkVisualImpl;
  using BelneVel.Interfaces.Safety;

  [ExcludeFromAutomaticTest]
  /// <summary>
  /// the ToolPropertyPage is used to view the property of tool
  /// </summary>

  public partial class ToolPropertyPage : UserControl
  {
    private Tool lastTool;

    /// <summary>
    /// CTOR
    /// </summary>
    public ToolPropertyPage()
    {
      InitializeComponent();
      // handledEventsToo is true, so column resize drags reach ThumbDragDelta even when the header
      // has already marked the drag event handled.
      this.SpheresList.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.ThumbDragDelta), true);
    }

    /// <summary>
    /// Needed to reselect when selected item is removed
    /// </summary>
    public int SelectedSphereIndex { get; set; }

    /// <summary>
    /// Select element near selected index, when selected element was removed
    /// </summary>
    /// <param name="sender">Sender,should be tool</param>
    /// <param name="e">Needed for compatibility</param>
    private void ChangeSelectedListItem(object sender, EventArgs e)
    {
      // Acts only when a removal left the list with no selection.
      if (this.SpheresList.SelectedIndex != -1)
      {
        return;
      }
      // When the removed sphere was the last one, the saved index now equals Count and has to step
      // back. Example: 3 spheres, index 2 removed, Count becomes 2, index becomes 1.
      if (this.SelectedSphereIndex > 0 && this.SpheresList.Items.Count == this.SelectedSphereIndex)
      {
        this.SelectedSphereIndex--;
      }
      this.SpheresList.SelectedIndex = this.SelectedSphereIndex;
    }

    /// <summary>
    /// Called, when new tool is selected
    /// </summary>
    /// <param name="sender">Sender information</param>
    /// <param name="e">Needed for event handling</param>
    private void SpheresList_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Detaches from the previous tool so that its sphere changes no longer move this list's
      // selection.
      if (this.lastTool != null)
      { //Unsubscribe from tool
        this.lastTool.SpheresChanged -= this.ChangeSelectedListItem;
      }
      Tool curTool = this.DataContext as Tool;
      if (curTool != null)
      {
        curTool.SpheresChanged += this.ChangeSelectedListItem;
        if (curTool.Spheres.Count > 0)
        {
          this.SpheresList.SelectedItem = curTool.Spheres.Last(); //Set newly selected item to list
        }
        this.lastTool = curTool;
      }
    }

    /// <summary>
    /// event method for the removement of the selected spheres
    /// </summary>
    /// <param name="sender">the sphere list</param>
    /// <param name="e">the information of the event</param>
    private void SpheresList_OnKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Delete || e.Key == Key.Back)
      {
        ListView lv = sender as ListView;
        if (lv != null)
        {
          if (lv.SelectedItem == null)
          {
            return;
          }
          Tool tool = (Tool)((ToolSphere)lv.SelectedItem).ParentTool;
          if (tool != null)
          {
            ICommand removeCommand = tool.RemoveSpheresCommand;
            // All selected spheres are passed, not only the focused one.
            if (removeCommand.CanExecute(lv.SelectedItems))
            {
              removeCommand.Execute(lv.SelectedItems);
            }
          }
        }
      }
    }

    /// <summary>
    /// event method for the resizeing of a column
    /// </summary>
    /// <param name="sender">the sphere list</param>
    /// <param name="e">the information of the event</param>
    private void ThumbDragDelta(object sender, DragDeltaEventArgs e)
    {
      Thumb deltaSource = e.OriginalSource as Thumb;
      if (deltaSource == null)
      {
        return;
      }

      GridViewColumnHeader curColumnHeader = deltaSource.TemplatedParent as GridViewColumnHeader;
      if (curColumnHeader != null)
      {
        // Keeps each column at least as wide as its header text plus 30 pixels. A narrower drag
        // snaps back to that width.
        if (curColumnHeader.Column.ActualWidth < System.Windows.Forms.TextRenderer.MeasureText(curColumnHeader.Content.ToString(), null).Width + 30)
        {
          curColumnHeader.Column.Width = System.Windows.Forms.TextRenderer.MeasureText(curColumnHeader.Content.ToString(), null).Width + 30; //Add padding
        }
      }
    }

    /// <summary>
    /// event method for the sphere selection
    /// </summary>
    /// <param name="sender">the sphere list</param>
    /// <param name="e">the information of the event</param>
    private void SpheresList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      EditGrid editGrid = sender as EditGrid;
      if (editGrid != null)
      {
        // A cleared selection (-1) is not stored, so ChangeSelectedListItem still sees the index
        // of the removed sphere.
        if (editGrid.SelectedIndex != -1)
        { //Save selected item
          this.SelectedSphereIndex = editGrid.SelectedIndex;
        }
      }
    }
  }
}
