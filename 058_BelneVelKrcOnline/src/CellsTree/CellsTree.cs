using BelneVel.Controls.TextBox;
using BelneVel.KrcOnline.CellsTree.ViewModel;
using BelneVel.KrcOnline.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.KrcOnline.CellsTree
{
  /// <summary>
  /// Interaction logic for CellsTree
  /// </summary>
  public partial class CellsTree : UserControl
  {
    /// <summary>
    /// To transfer a single device info.
    /// Needed by ProjectExplorer
    /// </summary>
    public const string DeviceInfoDescriptorName = "BelneVel.DeviceInfo";


    private readonly CellTreeContextMenuLoader contextMenuLoader;
    private readonly CellsTreeViewModel viewModel;

    private bool isDragging;
    private Point startPosition;


    /// <summary>
    /// Required for edit view.
    /// </summary>
    public CellsTree()
    {
      InitializeComponent();
    }


    public CellsTree(CellsTreeViewModel viewModel, CellTreeContextMenuLoader contextMenuLoader)
    {
      this.contextMenuLoader = contextMenuLoader;
      // DataContext is set before InitializeComponent so the XAML bindings resolve against the
      // view model from the start.
      DataContext = this.viewModel = viewModel;
      InitializeComponent();

    }


    /// <summary>
    /// WPF people say, that this is a missing feature of the ContextMenu. 
    ///  A little bad code could be blamed here.
    ///  
    ///  This method shows the context menu.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnContextMenuOpening(ContextMenuEventArgs e)
    {
      if (contextMenuLoader != null)
      {
        // Known by ViewManagement
        contextMenuLoader.ShowContextMenu("BelneVel.CellTree");
        // Marking the event handled suppresses the default ContextMenu, so only the loader's menu
        // shows.
        e.Handled = true;
      }

      base.OnContextMenuOpening(e);
    }



    /// <summary>
    /// Both Checked and Unchecked route here. A DataContext that isn't a TreeViewItemViewModel is
    /// passed on as null.
    /// </summary>
    private void CheckBoxChecked(object sender, RoutedEventArgs e)
    {
      var checkBox = (CheckBox)sender;
      viewModel.UpdateCheckedDevices(checkBox.DataContext as TreeViewItemViewModel);
    }


    private void OnCellsTreeViewPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Taken relative to the window (null), the same reference as in the move handler, so the
      // delta compares like with like.
      startPosition = e.GetPosition(null);
    }


    /// <summary>
    /// Handle mouse-move to start the drag action of a device drop into ProjectExplore.
    /// (To drop info the project, we have to implement the Drag abd Drop operation.) 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCellsTreeViewPreviewMouseMove(object sender, MouseEventArgs e)
    {
      Point mousePos = e.GetPosition(null);
      Vector delta = startPosition - mousePos;


      if (e.LeftButton == MouseButtonState.Pressed)
      {
        // The drag starts once either axis passes the system threshold. For example, 5 px
        // horizontally is enough even with no vertical movement.
        if (Math.Abs(delta.X) > SystemParameters.MinimumHorizontalDragDistance ||
            Math.Abs(delta.Y) > SystemParameters.MinimumVerticalDragDistance)
        {
          // A move from an ancestor item during the same gesture reaches this handler again, so it
          // is skipped here.
          if (isDragging == false)
          {
            // Get the selected device info.
            var fullDeviceInfo = cellsTreeView.SelectedItem as FullDeviceInfoViewModel;

            if (fullDeviceInfo != null)
            {
              // Do not get dragged again.
              isDragging = true;

              // The drop target looks up the data by DeviceInfoDescriptorName, so both sides must
              // use this same format key.
              DataObject data = new DataObject(DeviceInfoDescriptorName, fullDeviceInfo.DeviceInfo);
              data.SetData(DeviceInfoDescriptorName, fullDeviceInfo.DeviceInfo);

              // DoDragDrop blocks until the drop finishes. Because MouseMove is attached to every
              // TreeViewItem and bubbles through nested items, the isDragging flag stops a second
              // drag from starting while this one is still running.
              DragDrop.DoDragDrop(cellsTreeView, data, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link | DragDropEffects.Scroll);

              // Critical: In case of no success, DragDrop leaves with exception.
              isDragging = false;
            }
          }
        }
      }
    }


    private void OnCellsTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      // NewValue is null when the selection is cleared, and that null is forwarded.
      var viewModel = e.NewValue as TreeViewItemViewModel;
      this.viewModel.UpdateSelectedDevices(viewModel);
    }


    /// <summary>
    /// React on different keys.
    /// 
    /// Ctrl + F => Focus the SearchTextBox
    /// F5 => Refresh CellsTree
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Some aliases.
      var ctrlPressed = (Keyboard.GetKeyStates(Key.LeftCtrl) | Keyboard.GetKeyStates(Key.RightCtrl)) & KeyStates.Down;

      if (e.Key == Key.F && ctrlPressed == KeyStates.Down)
      {
        // Focus the search box.
        searchTextBox.Focus();
        e.Handled = true;
      }

      if (e.Key == Key.F5)
      {
        // CellsTree refresh
        var canRefresh = viewModel.RefreshCommand.CanExecute(null);

        if (canRefresh)
        {
          viewModel.RefreshCommand.Execute(null);
        }

        // F5 is consumed even when refresh cannot run.
        e.Handled = true;
      }
    }


    private void OnSearch(object sender, RoutedEventArgs e)
    {
      viewModel.Filter(searchTextBox.SearchText);
    }


    private void OnCellsTreeViewPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Selects the item under the cursor before the menu opens, so the context menu and
      // SelectedItemChanged act on the clicked item. DataContext is inherited, so clicks on inner
      // template elements also resolve to the item.
      if (e.OriginalSource is FrameworkElement element)
        if (element.DataContext is TreeViewItemViewModel viewModel)
          viewModel.IsSelected = true;
    }
  }
}
