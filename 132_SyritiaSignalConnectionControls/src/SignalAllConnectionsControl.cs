/*
 * Shows every signal connection as a read-only virtual-mode grid whose cells are filled on demand
 * from a sorted list. The From columns sit to the left of a movable divider and the To columns to
 * the right of it. InitializeControl must run first: it supplies the controller and the signal
 * service, subscribes to the controller's item events and sets the divider, which turns column
 * sizing on. ChangeColumns builds the grid columns from a fixed set of definitions. Each item
 * event reloads all connections, sorts them, restores the earlier selection by name matching and
 * reports one selection change to the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syritia.SignalConnection.Controls.Properties;
using Color = System.Drawing.Color;

namespace Syritia.SignalConnection.Controls
{
   /// <summary>
   /// A DataGridView subclass that holds its own row list and asks the signal service for display
   /// text, data types and IO icons each time a cell is drawn.
   /// </summary>
   public class SignalAllConnectionsControl : DataGridView
    {
        /// <summary>
        /// The controller that is told about selection changes and whose ItemsChanged and
        /// ItemsUpdate events trigger a reload; it is null until InitializeControl runs.
        /// </summary>
        private IConnectionControl connectionControl;
        /// <summary>
        /// Used to resolve provider display names, connectable signals and the full connection
        /// list; it is null until InitializeControl runs.
        /// </summary>
        private ISignalConnectionService signalConnectionService;
        /// <summary>
        /// Grid column index of the current sort key; 1 is the From provider column in the default
        /// layout.
        /// </summary>
        private int sortColumn = 1;
        /// <summary>
        /// Grid index of the first right-side column (the IOTo column). Columns below it form the
        /// left block, and it and the columns above it form the right block; ResetMapColumns sets
        /// it to -1 when no IOTo column is visible.
        /// </summary>
        private int indexColumnsRightStart;
        /// <summary>
        /// Maps a grid column index to its index in columnList, so grid column i shows
        /// columnList[mapColumn[i]]; only visible definitions appear in it.
        /// </summary>
        private IList<int> mapColumn = new List<int>(0);
        /// <summary>
        /// Backing rows for virtual mode: row i of the grid always displays listItems[i], so
        /// sorting this list reorders the rows.
        /// </summary>
        private IList<IConnection> listItems;
        /// <summary>
        /// Column definitions; their Width values act as preferred widths that CalculateColWidths
        /// reads and user drags update.
        /// </summary>
        private IList<ConnectionControlColumn> columnList;
        private ListSortDirection sortOrder;
        /// <summary>
        /// Pixel x of the split between left and right blocks; -1 means not yet set, and
        /// CalculateColWidths does nothing while it is -1.
        /// </summary>
        private int columnsDivider = -1;
        /// <summary>
        /// Divider position as a fraction of the display width, kept so a resize moves the divider
        /// in proportion.
        /// </summary>
        private float columnsDividerFactor = 0.5f;
        /// <summary>
        /// Set while ChangeColumns rebuilds the columns, so width events raised by Clear and Add
        /// are ignored.
        /// </summary>
        private bool suppressColWithEvent = false;
        /// <summary>
        /// Set around each width assignment in CalculateColWidths so the resulting
        /// ColumnWidthChanged event does not feed back into columnList.
        /// </summary>
        private bool calculatingColumnWidths = false;
        /// <summary>
        /// When true, CellValueNeeded returns blank text and transparent icons instead of querying
        /// the service.
        /// </summary>
        private bool suspendView = false;
        /// <summary>
        /// Set during bulk reselection so the controller gets one SelectedItemsChanged call at the
        /// end instead of one per row.
        /// </summary>
        private bool suppressSelectionChange = false;
        /// <summary>
        /// Row index where GetNextConnection starts its next search.
        /// </summary>
        private int chacheSignalIndex = 0;
        private IContainer components;

        public event EventHandler<ConnectionControlClick2EventArgs> ConnectionControlClick;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalAllConnectionsControl"></see> class.
        /// </summary>
        public SignalAllConnectionsControl()
        {
            // Double buffering with all painting in WM_PAINT reduces flicker when many virtual
            // cells repaint.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);

            columnList = new List<ConnectionControlColumn>();
            listItems = new List<IConnection>();
            sortOrder = ListSortDirection.Ascending;

            InitializeComponent();

            // DataGridView Options
            this.AllowDrop = true;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.BackgroundColor = SystemColors.ControlLight;
            this.CausesValidation = false;
            this.GridColor = SystemColors.ControlLight;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            this.ScrollBars = ScrollBars.Vertical;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Virtual mode means cell values are not stored in the grid; each cell's value is
            // fetched from CellValueNeeded when it is drawn.
            this.VirtualMode = true;
            this.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            // Rows are made 4 pixels shorter than the template default for a denser list.
            this.RowTemplate.Height = this.RowTemplate.Height - 4;
            this.RowCount = 0;

            // all event handler
            this.MouseClick += SignalViewControl_MouseClick;
            this.CellClick += SignalViewControl_CellClick;
            this.DoubleClick += SignalViewControl_DoubleClick;
            this.KeyDown += SignalViewControl_KeyDown;
            this.ColumnWidthChanged += SignalViewControl_ColumnWidthChanged;
            this.SelectionChanged += SignalViewControl_SelectionChanged;
            this.CellValueNeeded += SignalViewControl_CellValueNeeded;
            this.Resize += SignalViewControl_Resize;
        }

        /// <summary>
        /// Keeps the divider at the same fraction of the width. For example, factor 0.5 and a new
        /// width of 800 give a divider of 400. Column widths are then recomputed.
        /// </summary>
        private void SignalViewControl_Resize(object sender, EventArgs e)
        {
            if (this.columnsDivider != -1)
            {
                this.columnsDivider = (int)(this.columnsDividerFactor * this.DisplayRectangle.Width);
            }
            this.CalculateColWidths();
        }

        /// <summary>
        /// Supplies each cell from listItems by row index. The case numbers are grid column indexes
        /// and match the order ResetMapColumns builds when every column is visible. Rows past the
        /// end of listItems are left empty.
        /// </summary>
        private void SignalViewControl_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (listItems.Count <= e.RowIndex)
            {
                return;
            }

            IConnection conn = listItems[e.RowIndex];
            switch (e.ColumnIndex)
            {
                case 0: // Error
                    // While the view is suspended, icon cells get a transparent icon and text
                    // cells an empty string, so no service lookups happen.
                    if (suspendView)
                    {
                        e.Value = Resources.Transparent_Icon;
                    }
                    else
                    {
                        if (conn.Error)
                        {
                            e.Value = Resources.Invalid;
                        }
                        else
                        {
                            e.Value = Resources.Valid;
                        }
                    }
                    break;

                case 1: // From SignalProviderSystemName
                    if (suspendView)
                    {
                        e.Value = string.Empty;
                    }
                    else
                    {
                        e.Value = ProviderName(conn.From);
                    }
                    break;

                case 2: // From SignalSystemName
                    if (suspendView)
                    {
                        e.Value = string.Empty;
                    }
                    else
                    {
                        e.Value = conn.From.DisplayPath;
                    }
                    break;

                case 3: // From SignalDataType
                    if (suspendView)
                    {
                        e.Value = string.Empty;
                    }
                    else
                    {
                        e.Value = GetDataType(conn.From);
                    }
                    break;

                case 4: // From IO
                    if (suspendView)
                    {
                        e.Value = Resources.Transparent_Icon;
                    }
                    else
                    {
                        e.Value = GetIOIcon(conn.From);
                    }
                    break;

                case 5: // To IO
                    if (suspendView)
                    {
                        e.Value = Resources.Transparent_Icon;
                    }
                    else
                    {
                        e.Value = GetIOIcon(conn.To);
                    }
                    break;

                case 6: // To SignalProviderSystemName
                    if (suspendView)
                    {
                        e.Value = string.Empty;
                    }
                    else
                    {
                        e.Value = ProviderName(conn.To);
                    }
                    break;

                case 7: // To SignalSystemName
                    if (suspendView)
                    {
                        e.Value = string.Empty;
                    }
                    else
                    {
                        e.Value = conn.To.DisplayPath;
                    }
                    break;

                case 8: // To SignalDataType
                    if (suspendView)
                    {
                        e.Value = string.Empty;
                    }
                    else
                    {
                        e.Value = GetDataType(conn.To);
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the provider's DisplayName when the service knows the provider, otherwise falls
        /// back to the raw SignalProviderSystemName.
        /// </summary>
        private string ProviderName(ConnectedSignal signal)
        {
            ISignalProvider provider = signalConnectionService.GetSignalProvider(signal.SignalProviderSystemName);
            if (provider == null)
            {
                return signal.SignalProviderSystemName;
            }

            return provider.DisplayName;
        }

        /// <summary>
        /// Looks up the connectable signal by signal and provider name and returns its DataType as
        /// text, or the text of IecType.Unknown when the service has no such signal.
        /// </summary>
        private string GetDataType(ConnectedSignal signal)
        {
            ConnectableSignal conSignal = signalConnectionService.GetConnectableSignal(signal.SignalSystemName, signal.SignalProviderSystemName);
            if (conSignal != null)
            {
                return conSignal.DataType.ToString();
            }

            return IecType.Unknown.ToString();
        }

        /// <summary>
        /// Returns the input or output icon from the connectable signal's IOType; an unknown
        /// signal, or any other IOType, gives the Unknown icon.
        /// </summary>
        private Icon GetIOIcon(ConnectedSignal signal)
        {
            ConnectableSignal conSignal = signalConnectionService.GetConnectableSignal(signal.SignalSystemName, signal.SignalProviderSystemName);
            if (conSignal != null)
            {
                switch (conSignal.IOType)
                {
                    case IOType.Input:
                        return Resources.CInput;

                    case IOType.Output:
                        return Resources.COutput;
                }
            }

            return Resources.Unknown;
        }

        /// <summary>
        /// Forwards grid selection changes to the controller, which requires InitializeControl to
        /// have run, unless a bulk reselection has suppressed them.
        /// </summary>
        private void SignalViewControl_SelectionChanged(object sender, EventArgs e)
        {
            if (suppressSelectionChange)
            {
                return;
            }

            this.connectionControl.SelectedItemsChanged(this);
        }

        /// <summary>
        /// Records widths changed by the user. Programmatic changes are filtered out by the two
        /// flags.
        /// </summary>
        private void SignalViewControl_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (!suppressColWithEvent && !calculatingColumnWidths)
            {
                // When the changed column is the last left-side column, the divider follows the
                // cursor, clamped to the display width. For example, x = 300 in an 800-pixel view
                // gives a divider of 300 and a factor of 0.375.
                if (e.Column.Index == indexColumnsRightStart - 1)
                {
                    Point relative = this.PointToClient(Cursor.Position);
                    this.columnsDivider = Math.Max(0, relative.X);
                    this.columnsDivider = Math.Min(this.DisplayRectangle.Width, this.columnsDivider);
                    this.columnsDividerFactor = (float)this.columnsDivider / this.DisplayRectangle.Width;
                }

                // The new width is stored on the definition through mapColumn, so the next
                // CalculateColWidths treats it as that column's preferred width.
                this.columnList[this.mapColumn[e.Column.Index]].Width = e.Column.Width;
                this.CalculateColWidths();
            }
        }

        /// <summary>
        /// The context-menu key raises ConnectionControlClick with both flags false, the same
        /// arguments as a right-click on a cell.
        /// </summary>
        private void SignalViewControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Apps && ConnectionControlClick != null)
            {
                // Somehow when the context menu is open the MouseClick event is not called when clicking
                ConnectionControlClick2EventArgs clickArgs = new ConnectionControlClick2EventArgs(false, false);
                ConnectionControlClick(this, clickArgs);
            }
        }

        /// <summary>
        /// Raises ConnectionControlClick with both flags true, but only when the double-click lands
        /// on a cell and not on a header or empty area.
        /// </summary>
        private void SignalViewControl_DoubleClick(object sender, EventArgs e)
        {
            Point relative = this.PointToClient(Cursor.Position);
            if (HitTest(relative.X, relative.Y).Type == DataGridViewHitTestType.Cell && ConnectionControlClick != null)
            {
                ConnectionControlClick2EventArgs clickArgs = new ConnectionControlClick2EventArgs(true, true);
                ConnectionControlClick(this, clickArgs);
            }
        }

        /// <summary>
        /// Handles header clicks only: a click on a data row (RowIndex 0 or more) returns at once.
        /// </summary>
        private void SignalViewControl_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                return;
            }

            // Clicking the current sort column flips its direction. Clicking another column makes
            // it the key in ascending order and clears every other glyph.
            if (sortColumn == e.ColumnIndex)
            {
                if (sortOrder == ListSortDirection.Ascending)
                {
                    this.sortOrder = ListSortDirection.Descending;
                    this.Columns[this.sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    this.sortOrder = ListSortDirection.Ascending;
                    this.Columns[this.sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
            else
            {
                this.sortOrder = ListSortDirection.Ascending;
                this.sortColumn = e.ColumnIndex;
                foreach (DataGridViewColumn column in this.Columns)
                {
                    column.HeaderCell.SortGlyphDirection = SortOrder.None;
                }

                this.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            // The selection is captured before sorting because selected rows are tracked by index,
            // and sorting moves items to other indexes.
            IList<IConnection> selItems = SelectedItems;

            ((List<IConnection>)listItems).Sort(new ObjectComparerIConnection(this.signalConnectionService, this.sortOrder, this.Columns[this.sortColumn].Name));

            // Each captured item is found again in the new order by matching all four provider and
            // signal names, and only the first match is selected. If nothing matches, the first
            // row is selected whenever the list is not empty.
            suppressSelectionChange = true;
            this.ClearSelection();
            foreach (IConnection item in selItems)
            {
                for (int i = 0; i < listItems.Count; i++)
                {
                    if (listItems[i].From.SignalProviderSystemName == item.From.SignalProviderSystemName &&
                        listItems[i].From.SignalSystemName == item.From.SignalSystemName &&
                        listItems[i].To.SignalProviderSystemName == item.To.SignalProviderSystemName &&
                        listItems[i].To.SignalSystemName == item.To.SignalSystemName)
                    {
                        Rows[i].Selected = true;
                        break;
                    }
                }
            }

            if (this.SelectedRows.Count == 0 && listItems.Count != 0)
            {
                Rows[0].Selected = true;
            }

            suppressSelectionChange = false;
            // One notification for the whole reselection, sent after suppression is lifted.
            this.connectionControl.SelectedItemsChanged(this);

            Invalidate();
        }

        /// <summary>
        /// A right-click on an unselected cell makes its row the only selection, while a
        /// right-click inside an existing multi-row selection keeps it. Both then raise
        /// ConnectionControlClick.
        /// </summary>
        private void SignalViewControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitCell = this.HitTest(e.X, e.Y);
                if (hitCell.Type == DataGridViewHitTestType.Cell)
                {
                    if (!Rows[hitCell.RowIndex].Selected)
                    {
                        this.ClearSelection();
                        Rows[hitCell.RowIndex].Selected = true;
                    }

                    if (ConnectionControlClick != null)
                    {
                        ConnectionControlClick2EventArgs clickArgs = new ConnectionControlClick2EventArgs(false, false);
                        ConnectionControlClick(this, clickArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Changes the columns.
        /// </summary>
        public void ChangeColumns()
        {
            // Clearing and adding columns raises width events, which must not be stored as user
            // widths while the grid is rebuilt.
            suppressColWithEvent = true;

            // Rebuilds the definitions and the visible-column map, so any widths the user dragged
            // are reset to the defaults.
            ResetMapColumns();

            this.SuspendLayout();
            Columns.Clear();

            foreach (int index in mapColumn)
            {
                DataGridViewColumn column;
                // Icon definitions become image columns and all other definitions become text
                // columns.
                if (columnList[index].ContentTypes == ConnectionControlColumn.ColumnContentTypes.Icon)
                {
                    column = new DataGridViewImageColumn();
                }
                else
                {
                    column = new DataGridViewTextBoxColumn();
                }

                using (column)
                {
                    column.HeaderText = columnList[index].HeaderText;
                    column.Name = columnList[index].Name;
                    // Programmatic sort mode stops the grid from sorting by itself on header
                    // clicks; CellClick sorts listItems and sets the glyphs by hand.
                    column.SortMode = DataGridViewColumnSortMode.Programmatic;

                    switch (columnList[index].HorizontalAlignment)
                    {
                        case ConnectionControlColumn.Alignment.Center:
                            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            break;

                        case ConnectionControlColumn.Alignment.Right:
                            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            break;

                        default:
                            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            break;
                    }

                    Columns.Add(column);
                }
            }

            // Fixes the widths of the two columns just left of the divider, the first right-side
            // column and the validity column. With all nine columns visible,
            // indexColumnsRightStart is 5, so columns 3, 4, 5 and 0 are fixed.
            Columns[this.indexColumnsRightStart - 2].Resizable = DataGridViewTriState.False;
            Columns[this.indexColumnsRightStart - 1].Resizable = DataGridViewTriState.False;
            Columns[this.indexColumnsRightStart].Resizable = DataGridViewTriState.False;
            Columns[0].Resizable = DataGridViewTriState.False;

            foreach (DataGridViewColumn column in Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            // The sort glyph is restored only when the remembered sort column still exists in the
            // new column set.
            if (this.Columns.Count > this.sortColumn)
            {
                Columns[this.sortColumn].HeaderCell.SortGlyphDirection = this.sortOrder == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            }

            this.CalculateColWidths();

            this.ResumeLayout();

            suppressColWithEvent = false;
        }

        /// <summary>
        /// Defines the nine columns in a fixed order: validity, the four From columns and the four
        /// To columns, with IOFrom and IOTo meeting at the divider. Each Width is the preferred
        /// width that CalculateColWidths reads.
        /// </summary>
        private void ResetMapColumns()
        {
            this.columnList = new List<ConnectionControlColumn>(0);

            ConnectionControlColumn tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Icon;
            tmp.HeaderText = string.Empty;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Center;
            tmp.Name = "Validity";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 20;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.String;
            tmp.HeaderText = Resources.FromSignalProvider;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            tmp.Name = "From";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 60;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.String;
            tmp.HeaderText = Resources.FromSignal;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            tmp.Name = "SignalFrom";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 200;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.String;
            tmp.HeaderText = Resources.Datatype;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            tmp.Name = "TypeFrom";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 48;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Icon;
            tmp.HeaderText = Resources.IO;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Center;
            tmp.Name = "IOFrom";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 36;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Icon;
            tmp.HeaderText = Resources.IO;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Center;
            tmp.Name = "IOTo";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 36;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.String;
            tmp.HeaderText = Resources.ToSignalProvider;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            tmp.Name = "To";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 60;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.String;
            tmp.HeaderText = Resources.ToSignal;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            tmp.Name = "SignalTo";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 200;
            this.columnList.Add(tmp);

            tmp = new ConnectionControlColumn();
            tmp.ContentTypes = ConnectionControlColumn.ColumnContentTypes.String;
            tmp.HeaderText = Resources.Datatype;
            tmp.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            tmp.Name = "TypeTo";
            tmp.SizeType = ConnectionControlColumn.ColumnSizeType.AutoSize;
            tmp.Width = 48;
            this.columnList.Add(tmp);

            // Only definitions marked Visible get a grid column, listed in definition order. With
            // all of them visible the map is 0 to 8.
            this.mapColumn = new List<int>(0);

            for (int i = 0; i < this.columnList.Count; i++)
            {
                if (this.columnList[i].Visible)
                {
                    this.mapColumn.Add(i);
                }
            }

            // The right block starts at the first visible column whose name begins with IOTo,
            // ignoring case; -1 remains when none is visible.
            this.indexColumnsRightStart = -1;

            for (int i = 0; i < this.mapColumn.Count; i++)
            {
                if (this.columnList[this.mapColumn[i]].Name.StartsWith("IOTo", StringComparison.OrdinalIgnoreCase))
                {
                    this.indexColumnsRightStart = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Handles both ItemsChanged and ItemsUpdate by reloading the whole list from the service.
        /// The selection is read first, since SelectedItems resolves row indexes against the old
        /// listItems.
        /// </summary>
        private void connectionControl_ItemsChanged(object sender, EventArgs e)
        {
            IList<IConnection> selItems = SelectedItems;

            SuspendLayout();

            // A fresh copy of AllConnections, so sorting here does not reorder the service's
            // collection.
            listItems = new List<IConnection>(signalConnectionService.Connections.AllConnections);

            this.ClearSelection();
            // Dropping RowCount to 0 before setting the new count removes all old rows, so no
            // stale row or selection survives the reload.
            this.RowCount = 0;
            this.RowCount = listItems.Count;

            // Sorting is skipped for an empty list.
            if (listItems.Count > 0)
            {
                ((List<IConnection>)listItems).Sort(new ObjectComparerIConnection(signalConnectionService, sortOrder, Columns[sortColumn].Name));
            }

            suppressSelectionChange = true;

            // restore the previous selection in the new list
            this.ClearSelection();
            foreach (IConnection item in selItems)
            {
                for (int i = 0; i < listItems.Count; i++)
                {
                    if (listItems[i].From.SignalProviderSystemName == item.From.SignalProviderSystemName &&
                        listItems[i].From.SignalSystemName == item.From.SignalSystemName &&
                        listItems[i].To.SignalProviderSystemName == item.To.SignalProviderSystemName &&
                        listItems[i].To.SignalSystemName == item.To.SignalSystemName)
                    {
                        Rows[i].Selected = true;
                        break;
                    }
                }
            }

            if (this.SelectedRows.Count == 0 && listItems.Count != 0)
            {
                Rows[0].Selected = true;
            }

            suppressSelectionChange = false;
            this.connectionControl.SelectedItemsChanged(this);

            // Scrolls the topmost selected row to the top of the view when it is outside the rows
            // currently shown.
            if (this.SelectedRows.Count > 0)
            {
                int index = SelectedRowsSortedIndex[0];
                if (index < this.FirstDisplayedCell.RowIndex ||
                    index >= this.FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
                {
                    this.FirstDisplayedCell = Rows[index].Cells[0];
                }
            }

            Invalidate();

            ResumeLayout();

            // Widths are recalculated after layout resumes.
            CalculateColWidths();
        }

        /// <summary>
        /// Finds the next text.
        /// </summary>
        public bool FindNextText(string text, bool fromCurrent)
        {
            // Empty or null search text throws ArgumentException.
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("Text can not be null or empty!", "text");
            }

            // With fromCurrent and a selection, the search starts just after the topmost selected
            // row; otherwise it starts at row 0. It does not wrap around.
            int index = -1;
            if (fromCurrent && this.SelectedRows.Count != 0)
            {
                index = SelectedRowsSortedIndex[0];
            }

            for (int i = index + 1; i < this.RowCount; i++)
            {
                foreach (int column in mapColumn)
                {
                    // Only text columns are searched, as a case-insensitive substring match on the
                    // same text the cells display.
                    if (columnList[mapColumn[column]].ContentTypes == ConnectionControlColumn.ColumnContentTypes.String &&
                        GetText(columnList[mapColumn[column]].Name, listItems[i]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The first hit becomes the only selection and is scrolled to the top if
                        // it is off screen. When there is no hit, false is returned and the
                        // selection is left unchanged.
                        this.ClearSelection();
                        Rows[i].Selected = true;

                        if (i < this.FirstDisplayedCell.RowIndex ||
                            i >= this.FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
                        {
                            this.FirstDisplayedCell = Rows[i].Cells[0];
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the displayed text for a column by its definition Name. Icon columns and any
        /// other name give an empty string, which cannot match non-empty search text.
        /// </summary>
        private string GetText(string columnName, IConnection connection)
        {
            switch (columnName)
            {
                case "From":
                    return ProviderName(connection.From);

                case "To":
                    return ProviderName(connection.To);

                case "SignalFrom":
                    return connection.From.DisplayPath;

                case "SignalTo":
                    return connection.To.DisplayPath;

                case "TypeFrom":
                    return GetDataType(connection.From);

                case "TypeTo":
                    return GetDataType(connection.To);
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds the previous text.
        /// </summary>
        public bool FindPreviousText(string text, bool fromCurrent)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("Text can not be null or empty!", "text");
            }

            // Searching backwards starts at the last row, or just above the topmost selected row
            // when fromCurrent is set and rows are selected.
            int index = this.RowCount;
            if (fromCurrent && this.SelectedRows.Count != 0)
            {
                index = SelectedRowsSortedIndex[0];
            }

            for (int i = index - 1; i >= 0; i--)
            {
                foreach (int column in mapColumn)
                {
                    if (columnList[mapColumn[column]].ContentTypes == ConnectionControlColumn.ColumnContentTypes.String &&
                        GetText(columnList[mapColumn[column]].Name, listItems[i]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        this.ClearSelection();
                        Rows[i].Selected = true;

                        if (i < this.FirstDisplayedCell.RowIndex ||
                            i >= this.FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
                        {
                            // An off-screen hit is shown as the bottom visible row. For example,
                            // hit 30 with 10 rows displayed makes row 21 the first shown; a
                            // negative start is clamped to 0.
                            int indexFirst = i - DisplayedRowCount(false) + 1;
                            if (indexFirst < 0)
                            {
                                indexFirst = 0;
                            }

                            this.FirstDisplayedCell = Rows[indexFirst].Cells[0];
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Selects the signals.
        /// </summary>
        public void SelectSignals(IList<IConnection> list, IConnection currentItem)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            // Selects the rows for a list of connections. The match uses only the From and To
            // signal system names, not the provider names, and each list entry selects at most the
            // first matching row.
            SuspendLayout();

            // Selection events are held back until every row is marked, then reported once.
            suppressSelectionChange = true;
            ClearSelection();
            int indexCur = -1;
            foreach (IConnection item in list)
            {
                int index = 0;
                foreach (IConnection connection in listItems)
                {
                    if (connection.From.SignalSystemName == item.From.SignalSystemName &&
                        connection.To.SignalSystemName == item.To.SignalSystemName)
                    {
                        Rows[index].Selected = true;
                        if (currentItem != null && currentItem.From.SignalSystemName == item.From.SignalSystemName &&
                            currentItem.From.SignalSystemName == item.From.SignalSystemName &&
                            currentItem.To.SignalSystemName == item.To.SignalSystemName)
                        {
                            indexCur = index;
                        }

                        break;
                    }

                    index++;
                }
            }

            suppressSelectionChange = false;
            this.connectionControl.SelectedItemsChanged(this);

            // The row of currentItem is scrolled into view when it is found and selected.
            // Otherwise, or when that row is row 0, the topmost selected row is scrolled to the
            // top if it is off screen.
            if (indexCur > 0 && this.SelectedRows.Contains(Rows[indexCur]))
            {
                if (indexCur < this.FirstDisplayedCell.RowIndex ||
                    indexCur >= this.FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
                {
                    this.FirstDisplayedCell = Rows[indexCur].Cells[0];
                }
            }
            else if (this.SelectedRows.Count > 0)
            {
                int index = SelectedRowsSortedIndex[0];
                if (index < this.FirstDisplayedCell.RowIndex ||
                    index >= this.FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
                {
                    this.FirstDisplayedCell = Rows[index].Cells[0];
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public void InitializeControl(IConnectionControl connectionController, ISignalConnectionService signalConnectionService)
        {
            if (connectionController == null)
            {
                throw new ArgumentNullException("connectionController");
            }

            if (signalConnectionService == null)
            {
                throw new ArgumentNullException("signalConnectionService");
            }

            connectionControl = connectionController;

            this.signalConnectionService = signalConnectionService;

            this.connectionControl.ItemsChanged += connectionControl_ItemsChanged;
            this.connectionControl.ItemsUpdate += connectionControl_ItemsChanged;

            // Setting the divider to half the current width enables CalculateColWidths, which
            // returns while the divider is -1; this matches the default factor of 0.5.
            this.columnsDivider = this.DisplayRectangle.Width / 2;

            foreach (DataGridViewColumn column in Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            if (this.Columns.Count > this.sortColumn)
            {
                Columns[this.sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Builds a new list on each call from the selected row indexes in ascending order. It is a
        /// snapshot that later sorting or reloading does not change.
        /// </summary>
        public IList<IConnection> SelectedItems
        {
            get
            {
                IList<IConnection> selconnectedList = new List<IConnection>(0);
                foreach (int index in SelectedRowsSortedIndex)
                {
                    selconnectedList.Add(listItems[index]);
                }

                return selconnectedList;
            }
        }

        /// <summary>
        /// Finds the connection by all four names, starting at the cached index and then wrapping
        /// to the start, and returns the row after it. A match on the last row returns that same
        /// connection. The cache moves to the returned row, so repeated calls step through the
        /// list.
        /// </summary>
        public IConnection GetNextConnection(IConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // For example, with 5 rows and the cache at 2, a connection at row 3 returns row 4 and
            // sets the cache to 4. Passing row 4 next returns row 4 again.
            for (int i = this.chacheSignalIndex; i < listItems.Count; i++)
            {
                if (listItems[i].From.SignalProviderSystemName == connection.From.SignalProviderSystemName &&
                    listItems[i].From.SignalSystemName == connection.From.SignalSystemName &&
                    listItems[i].To.SignalProviderSystemName == connection.To.SignalProviderSystemName &&
                    listItems[i].To.SignalSystemName == connection.To.SignalSystemName)
                {
                    if (i < this.listItems.Count - 1)
                    {
                        i++;
                    }

                    this.chacheSignalIndex = i;
                    return this.listItems[i];
                }
            }

            for (int i = 0; i < this.chacheSignalIndex; i++)
            {
                if (listItems[i].From.SignalProviderSystemName == connection.From.SignalProviderSystemName &&
                    listItems[i].From.SignalSystemName == connection.From.SignalSystemName &&
                    listItems[i].To.SignalProviderSystemName == connection.To.SignalProviderSystemName &&
                    listItems[i].To.SignalSystemName == connection.To.SignalSystemName)
                {
                    if (i < this.listItems.Count - 1)
                    {
                        i++;
                    }

                    this.chacheSignalIndex = i;
                    return this.listItems[i];
                }
            }

            // Thrown when neither pass finds a connection with the same four names.
            throw new ArgumentException("Connection not found!", "connection");
        }

        /// <summary>
        /// Splits the display width at the divider: left columns fill [0, divider) and right
        /// columns fill [divider, width). Each column takes at most its preferred width, except the
        /// last text column of each side, which takes whatever space is left.
        /// </summary>
        private void CalculateColWidths()
        {
            if (this.columnsDivider == -1)
            {
                return;
            }

            if (this.Columns.Count == 0)
            {
                return;
            }

            if (this.columnsDivider < 0)
            {
                this.columnsDivider = 0;
            }

            if (this.columnsDivider > this.DisplayRectangle.Width)
            {
                this.columnsDivider = this.DisplayRectangle.Width;
            }

            // The last left column is given the same width as the first right column, so the icon
            // columns on both sides of the divider are equal.
            this.columnList[this.mapColumn[this.indexColumnsRightStart - 1]].Width = this.columnList[this.mapColumn[this.indexColumnsRightStart]].Width;

            int index = this.indexColumnsRightStart - 1;

            // left side
            for (int i = 0; i <= index; i++)
            {
                // Width of the column
                int colwidth = 0;
                if (i == index)
                {
                    colwidth = this.columnList[this.mapColumn[i]].Width;
                }
                else
                {
                    // The space left for column i is the divider, minus the fixed last-left
                    // column, minus every preferred width before i; it is clamped to the preferred
                    // width and to 0. The column just before the last-left one is not capped, so
                    // it absorbs the remainder.
                    colwidth = this.columnsDivider - this.columnList[this.mapColumn[index]].Width;
                    for (int s = 0; s < i; s++)
                    {
                        colwidth -= this.columnList[this.mapColumn[s]].Width;
                    }

                    // Example with width 800 and divider 400, default widths, all columns visible:
                    // the left columns become 20, 60, 200, 84 (that is, 364 minus 280) and 36,
                    // which add up to 400.
                    if (i != index - 1 || colwidth <= 0)
                    {
                        if (colwidth > 0)
                        {
                            colwidth = Math.Min(colwidth, this.columnList[this.mapColumn[i]].Width);
                        }
                        else
                        {
                            colwidth = 0;
                        }
                    }
                }

                // The flag stays set only during the assignment, so the ColumnWidthChanged handler
                // ignores this programmatic change.
                this.calculatingColumnWidths = true;
                this.Columns[i].Width = colwidth;
                this.calculatingColumnWidths = false;
            }

            index = this.mapColumn.Count - 1;

            // right side
            for (int i = this.indexColumnsRightStart; i <= index; i++)
            {
                // Width of the column
                int colwidth = 0;
                if (i == this.indexColumnsRightStart)
                {
                    colwidth = this.columnList[this.mapColumn[i]].Width;
                }
                else
                {
                    // Same rule on the right from the divider to the edge. With the same example
                    // the columns become 36, 60, 200 and 104 (400 minus 296), the last one taking
                    // the remainder.
                    colwidth = this.DisplayRectangle.Width - this.columnsDivider;
                    for (int s = this.indexColumnsRightStart; s < i; s++)
                    {
                        colwidth -= this.columnList[this.mapColumn[s]].Width;
                    }

                    // Only the final column keeps a positive remainder uncapped; every other
                    // column is limited to its preferred width, and to 0 when the space runs out.
                    if (i != index || colwidth <= 0)
                    {
                        if (colwidth > 0)
                        {
                            colwidth = Math.Min(colwidth, this.columnList[this.mapColumn[i]].Width);
                        }
                        else
                        {
                            colwidth = 0;
                        }
                    }
                }

                this.calculatingColumnWidths = true;
                this.Columns[i].Width = colwidth;
                this.calculatingColumnWidths = false;
            }
        }

        public ListSortDirection SortColumnOrder => this.sortOrder;

        public int SplitterDistance
        {
            get => this.columnsDivider;

            // Stores the divider together with its fraction of the current width, so later resizes
            // keep it in proportion, and then reapplies the column widths.
            set
            {
                this.columnsDivider = value;
                this.columnsDividerFactor = (float)this.columnsDivider / this.DisplayRectangle.Width;

                this.CalculateColWidths();
            }
        }

        /// <summary>
        /// Name of the current sort column, or an empty string before any columns exist.
        /// </summary>
        public string SortColumnName => Columns.Count == 0 ? string.Empty : Columns[sortColumn].Name;


        /// <summary>
        /// Indexes of the selected rows sorted ascending, so element 0 is the topmost selected row
        /// whatever order SelectedRows reports them in.
        /// </summary>
        private IList<int> SelectedRowsSortedIndex
        {
            get
            {
                List<int> indexs = new List<int>();
                foreach (DataGridViewRow row in SelectedRows)
                {
                    indexs.Add(row.Index);
                }

                indexs.Sort();

                return indexs;
            }
        }

        /// <summary>
        /// Only sets the flag; cells already on screen keep their values until they are repainted.
        /// </summary>
        public void SuspendView()
        {
            this.suspendView = true;
        }

        /// <summary>
        /// Invalidating makes every visible cell ask CellValueNeeded again, now with real values.
        /// </summary>
        public void ResumeView()
        {
            this.suspendView = false;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
