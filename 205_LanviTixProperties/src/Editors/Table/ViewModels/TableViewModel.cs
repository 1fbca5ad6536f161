/*
 * View model for a whole table. It passes the columns through from ITableData and wraps the
 * top-level rows as TableRowViewModel items in a synchronized collection. It also exposes a
 * ListCollectionView of those rows, sorted by the configured column. Selection is kept in step
 * with an optional ISelectionManager in both directions: grid selection writes the row's
 * RelatedObject to the manager, and manager changes look up the matching row anywhere in the tree.
 * It subscribes to the data's PropertyChanged and the manager's SelectionChanged, and detaches
 * both on dispose.
 */
using LanviTix.Properties.Editors.Table.Data;
using LanviTix.Utils.Collections;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Selections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace LanviTix.Properties.Editors.Table.ViewModels
{
   internal class TableViewModel : DisposableNotifyPropertyChanged
   {
      #region	Fields
      private readonly string id;
      private readonly ISelectionManager selectionManager;
      private readonly ITableData tableData;
      /// <summary>
      /// True while disposing, so clearing the selection then does not clear the selection
      /// manager's object.
      /// </summary>
      private bool isDisposing;
      private TableRowViewModel selectedTableRowViewModel;
      private IList<ITableColumnData> tableColumns;
      private ObservableCollection<TableRowViewModel> tableRowViewModels;
      private ListCollectionView tableRowViewModelsSorted;
      #endregion
      #region	Constructors

      /// <summary>
      /// Rows are created before the initial selection lookup, because the lookup walks
      /// TableRowViewModels.
      /// </summary>
      public TableViewModel(string id, ITableData tableData)
      {
         if (tableData == null)
         {
            throw new ArgumentNullException(nameof(tableData));
         }

         if (tableData.Columns == null)
         {
            throw new ArgumentNullException("tableData.Columns");
         }

         if (tableData.Rows == null)
         {
            throw new ArgumentNullException("tableData.Rows");
         }

         this.id = id;
         this.tableData = tableData;
         selectionManager = tableData.SelectionManager;

         TableColumns = tableData.Columns;
         CreateTableRowViewModels();

         UpdateSelectedTableRow(selectionManager?.SelectedObject);
         Subscribe();
      }
      #endregion
      #region	Properties

      /// <summary>
      /// The data's own id takes precedence over the id passed in.
      /// </summary>
      public string Id => tableData.Id ?? id;

      public int? MaxHeight => tableData.Options?.MaxHeight;

      public TableRowViewModel SelectedTableRowViewModel
      {
         get => selectedTableRowViewModel;
         set
         {
            // Skipping equal values, together with UpdateSelectedTableRow writing the field
            // directly, keeps a manager-driven change from echoing back to the manager.
            if (value == selectedTableRowViewModel)
            {
               return;
            }

            selectedTableRowViewModel = value;
            FirePropertyChanged(() => SelectedTableRowViewModel);

            UpdateSelectionManager(selectedTableRowViewModel);
         }
      }

      public IList<ITableColumnData> TableColumns
      {
         get => tableColumns;
         set
         {
            tableColumns = value;
            FirePropertyChanged(() => TableColumns);
         }
      }

      public ObservableCollection<TableRowViewModel> TableRowViewModels
      {
         get => tableRowViewModels;
         set
         {
            tableRowViewModels = value;
            FirePropertyChanged(() => TableRowViewModels);

            // Every replacement of the row collection rebuilds the sorted view. Setting null
            // yields a null view.
            UpdateTableRowsSorted();
         }
      }

      public ListCollectionView TableRowViewModelsSorted
      {
         get => tableRowViewModelsSorted;
         set
         {
            tableRowViewModelsSorted = value;
            FirePropertyChanged(() => TableRowViewModelsSorted);
         }
      }

      public string TreeColumn => tableData.Options?.TreeColumn;
      #endregion
      #region Methods
      #region Protected

      protected override void DisposeManagedResources()
      {
         isDisposing = true;

         DisposeTableRows();

         base.DisposeManagedResources();

         isDisposing = false;
      }

      protected override void DisposeUnmanagedResources()
      {
         isDisposing = true;

         Unsubscribe();

         // Runs with isDisposing set, so the selection manager keeps its selected object.
         SelectedTableRowViewModel = null;

         TableColumns = null;

         base.DisposeUnmanagedResources();

         isDisposing = false;
      }

      #endregion
      #region Private

      private TableRowViewModel CreateTableRowViewModel(ITableRowData row)
      {
         return new TableRowViewModel(row);
      }

      /// <summary>
      /// Old rows are released before the synchronized collection over tableData.Rows replaces
      /// them.
      /// </summary>
      private void CreateTableRowViewModels()
      {
         DisposeTableRows();

         TableRowViewModels = new SynchronizingObservableCollection<TableRowViewModel, ITableRowData>(tableData?.Rows,
                                                                                                      CreateTableRowViewModel,
                                                                                                      true);
      }

      private void DisposeTableRows()
      {
         (TableRowViewModels as IDisposable)?.Dispose();
         // Clearing the rows also clears the sorted view through the setter. The next line sets it
         // null once more.
         TableRowViewModels = null;
         TableRowViewModelsSorted = null;
      }

      /// <summary>
      /// Searches the top-level rows first, then each row's subtree. Returns null when no row's
      /// RelatedObject equals the object.
      /// </summary>
      private TableRowViewModel GetTableRow(object relatedObject)
      {
         var viewModel = TableRowViewModels.FirstOrDefault(x => x.RelatedObject?.Equals(relatedObject) ?? false);
         if (viewModel != null)
         {
            return viewModel;
         }

         foreach (var tableRowViewModel in TableRowViewModels)
         {
            viewModel = tableRowViewModel.GetChildTableRowViewModel(relatedObject);
            if (viewModel != null)
            {
               return viewModel;
            }
         }
         return null;
      }

      private void OnSelectionChanged(object sender,
                                      EventArgs e)
      {
         UpdateSelectedTableRow(selectionManager?.SelectedObject);
      }

      private void OnTableDataPropertyChanged(object sender,
                                              PropertyChangedEventArgs e)
      {
         if (e.PropertyName == nameof(ITableData.Rows))
         {
            CreateTableRowViewModels();
         }
         else if (e.PropertyName == nameof(ITableData.Columns))
         {
            TableColumns = tableData.Columns;
         }
      }

      private void Subscribe()
      {
         if (tableData != null)
         {
            tableData.PropertyChanged += OnTableDataPropertyChanged;
         }

         if (selectionManager != null)
         {
            selectionManager.SelectionChanged += OnSelectionChanged;
         }
      }

      private void Unsubscribe()
      {
         if (tableData != null)
         {
            tableData.PropertyChanged -= OnTableDataPropertyChanged;
         }

         if (selectionManager != null)
         {
            selectionManager.SelectionChanged -= OnSelectionChanged;
         }
      }

      /// <summary>
      /// Writes the field directly instead of using the setter, so the selection manager is not
      /// updated with the row it just reported. An unmatched object selects nothing.
      /// </summary>
      private void UpdateSelectedTableRow(object selectedObject)
      {
         selectedTableRowViewModel = GetTableRow(selectedObject);
         FirePropertyChanged(() => SelectedTableRowViewModel);
      }

      private void UpdateSelectionManager(TableRowViewModel viewModel)
      {
         if (selectionManager != null &&
             !isDisposing)
         {
            selectionManager.SelectedObject = viewModel?.RelatedObject;
         }
      }

      /// <summary>
      /// Builds a view over the current rows and, if SortColumn is set, sorts by that column's
      /// descriptor value with live sorting. For example, column "Name" gives the path
      /// "TableFieldsDictionary[Name].Value". The direction defaults to Ascending, and without a
      /// sort column the view keeps source order.
      /// </summary>
      private void UpdateTableRowsSorted()
      {
         if (TableRowViewModels == null)
         {
            TableRowViewModelsSorted = null;
            return;
         }
         var ret = new ListCollectionView(TableRowViewModels);

         var sortColumn = tableData.Options?.SortColumn;
         var sortDirection = tableData.Options?.SortDirection ?? ListSortDirection.Ascending;
         if (sortColumn != null)
         {
            var path = "TableFieldsDictionary[" + sortColumn + "].Value";
            ret.SortDescriptions.Add(new SortDescription(path, sortDirection));
            ret.IsLiveSorting = true;
            ret.LiveSortingProperties.Add(path);
         }

         TableRowViewModelsSorted = ret;
      }
      #endregion
      #endregion
   }
}
