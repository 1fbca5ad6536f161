using System.ComponentModel;
using LanviTix.Utils.Notifications;

namespace LanviTix.Properties.Editors.Table.Data
{
    /// <summary> Table options. </summary>
    public class TableOptions : NotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Null means no height limit is given.
        /// </summary>
        private int? maxHeight;
        private string sortColumn;
        /// <summary>
        /// Defaults to Ascending, the first value of ListSortDirection, when never set.
        /// </summary>
        private ListSortDirection sortDirection;
        /// <summary>
        /// Read by the grid as its tree field name; when null or whitespace, the grid falls back to
        /// a hidden placeholder field.
        /// </summary>
        private string treeColumn;

        #endregion

        #region Properties

        /// <summary> Maximum height for rows (for scroll viewer). </summary>
        public int? MaxHeight
        {
            get => this.maxHeight;
            set
            {
                this.maxHeight = value;
                FirePropertyChanged(() => this.MaxHeight);
            }
        }

        /// <summary> Sort column. </summary>
        public string SortColumn
        {
            get => this.sortColumn;
            set
            {
                this.sortColumn = value;
                FirePropertyChanged(() => this.SortColumn);
            }
        }

        /// <summary> Sort direction. </summary>
        public ListSortDirection SortDirection
        {
            get => this.sortDirection;
            set
            {
                this.sortDirection = value;
                FirePropertyChanged(() => this.SortDirection);
            }
        }

        /// <summary> Column id that shall be used for causing row sub trees. </summary>
        public string TreeColumn
        {
            get => this.treeColumn;
            set
            {
                this.treeColumn = value;
                FirePropertyChanged(() => this.TreeColumn);
            }
        }

        #endregion
    }
}
