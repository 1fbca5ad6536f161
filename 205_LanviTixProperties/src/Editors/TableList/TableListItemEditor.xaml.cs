using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using LanviTix.Properties.Editors.Table.Data;
using LanviTix.Properties.Editors.Table.ViewModels;

namespace LanviTix.Properties.Editors.TableList
{
    /// <summary>
    /// Interaction logic for TableListItemEditor.xaml
    /// </summary>
    public partial class TableListItemEditor : IPropertyItemEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableListItemEditor" /> class.
        /// </summary>
        public TableListItemEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the value indicating whether this <see cref="IPropertyItemEditor" /> supports multi selection.
        /// </summary>
        /// <value><c>true</c> if multi selection is supported; otherwise, <c>false</c>.</value>
        public bool MultiSelectionSupport => false;

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Only a TableViewModel set by Load is disposed; any other DataContext is left in
            // place, so calling Close twice is harmless.
            if (this.DataContext is TableViewModel disposableViewModel)
            {
                disposableViewModel.Dispose();
                this.DataContext = null;
            }
        }

        /// <summary>
        /// Loads the specified property item.
        /// </summary>
        /// <param name="propertyItem">The property item.</param>
        public void Load(IPropertyItem propertyItem)
        {
            // Only the first selected object is read, which matches MultiSelectionSupport being
            // false. An empty SelectedObjects list throws here, and a value that is not ITableData
            // leaves the previous DataContext unchanged.
            if (propertyItem?.SelectedObjects?[0]?.Value is ITableData tableData)
            {
                this.DataContext = new TableViewModel(propertyItem.Name, tableData);
            }
        }

        /// <summary>
        /// Handles the PreviewMouseWheel event of the XamTreeGrid control to enable scrolling even if the parent is scrolling.
        /// Copies and modifies the default implementation from https://community.infragistics.com/t5/WPF-DataGrids-XamTreeGrid-XamGrid/How-to-improve-XamTreeGrid-s-scrolling/td-p/713145
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
        private void XamTreeGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel is re-raised on the grid's own scroll owner, and only while its vertical
            // scroll bar is showing; otherwise the event keeps routing so an outer scroll area can
            // react.
            var scrollViewer = this.xamTreeGrid.ScrollInfo.ScrollOwner;
            if ((scrollViewer?.ComputedVerticalScrollBarVisibility != System.Windows.Visibility.Visible) || e.Handled)
            {
                // If no preview needed skip further work 
                return;
            }

            // Marking the preview handled stops the grid's default wheel handling, so the copy
            // raised below is the only scroll that happens.
            e.Handled = true;
            // A routed event args object cannot be raised a second time after routing, so a new
            // bubbling MouseWheel event with the same device, timestamp and delta is built
            // instead.
            var eventArgsCopy = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = Mouse.MouseWheelEvent, Source = sender
            };
            scrollViewer.RaiseEvent(eventArgsCopy);
        }
    }
}
