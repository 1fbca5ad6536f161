/*
 * Holds the columns, rows, selection manager and options of one table, raising a property change
 * notification whenever a member is replaced, even with the same value. The collection and object
 * properties are created lazily on first read, so their getters never return null. The default
 * lists are plain List instances, so adding or removing items raises no change event.
 */
using System.Collections.Generic;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Notifications;
using LanviTix.Utils.Selections;

namespace LanviTix.Properties.Editors.Table.Data
{
    /// <summary> Data for tabular data component. </summary>
    public class TableData : DisposableNotifyPropertyChanged, ITableData
    {
        #region Fields

        private IList<ITableColumnData> columns;
        private string id;
        private TableOptions options;
        private IList<ITableRowData> rows;
        private ISelectionManager selectionManager;

        #endregion

        #region Properties

        /// <inheritdoc />
        public IList<ITableColumnData> Columns
        {
            // Assigning null is undone on the next read, which creates and stores a new empty list
            // without raising a notification.
            get => this.columns ?? (this.columns = new List<ITableColumnData>());
            set
            {
                this.columns = value;
                FirePropertyChanged(() => this.Columns);
            }
        }

        /// <inheritdoc />
        public string Id
        {
            get => this.id;
            set
            {
                this.id = value;
                FirePropertyChanged(() => this.Id);
            }
        }

        /// <inheritdoc />
        public IList<ITableRowData> Rows
        {
            get => this.rows ?? (this.rows = new List<ITableRowData>());
            set
            {
                this.rows = value;
                FirePropertyChanged(() => this.Rows);
            }
        }

        /// <inheritdoc />
        public ISelectionManager SelectionManager
        {
            // The lazily created selection manager is stored, so later reads return the same
            // instance until another is assigned.
            get => this.selectionManager ?? (this.selectionManager = new SelectionManager(false));
            set
            {
                this.selectionManager = value;
                FirePropertyChanged(() => this.SelectionManager);
            }
        }

        /// <inheritdoc />
        public TableOptions Options
        {
            // A default TableOptions has no max height, sort column or tree column, and
            // SortDirection is Ascending, the enum's zero value.
            get => this.options ?? (this.options = new TableOptions());
            set
            {
                this.options = value;
                FirePropertyChanged(() => this.Options);
            }
        }

        #endregion
    }
}
