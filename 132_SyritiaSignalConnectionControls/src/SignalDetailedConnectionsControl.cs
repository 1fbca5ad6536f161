/*
 * A virtual-mode DataGridView that lists signal connections as rows, with source-signal columns on
 * the left and destination-signal columns on the right. The IConnectionControl passed to
 * InitializeControl supplies the column set, cell text and images, the filtered connection list
 * and the sort comparer context, and it is told whenever the selection changes. InitializeControl
 * must run before ChangeColumns or any row is shown, because nearly every handler calls the
 * controller. A pixel divider splits the visible width between the two column groups and is kept
 * as a fraction so resizing rescales it. Sorting, reloading and programmatic selection all keep
 * the selection by matching the SystemName of both ends of each connection.
 */
using Syritia.SignalConnection.Controls.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Syritia.SignalConnection.Controls
{
    /// <summary>
    /// Zeigt Verbindungen zwischen Signalen in Form eine Liste an.
    /// </summary>
    public class SignalDetailedConnectionsControl : DataGridView
    {
        #region Fields

        /// <summary>
        /// Set only by InitializeControl; until then any handler that asks for columns, values or
        /// selection callbacks would dereference null.
        /// </summary>
        private IConnectionControl connectionControl;

        /// <summary>
        /// Pixel x-position where the left (source) column group ends; -1 means not yet set, and
        /// CalculateColWidths does nothing while it is -1.
        /// </summary>
        private int columnsDivider = -1;
        /// <summary>
        /// The divider as a fraction of DisplayRectangle.Width, used by the Resize handler to move
        /// the divider proportionally.
        /// </summary>
        private float columnsDividerFactor = 0.5f;

        /// <summary>
        /// Grid index of the first visible column whose name starts with "2#", or -1 if there is
        /// none; columns before it form the left group.
        /// </summary>
        private int indexColumnsRightStart;

        /// <summary>
        /// Maps each grid column index to its index in columnList, containing only visible columns
        /// in columnList order.
        /// </summary>
        private IList<int> mapColumn = new List<int>(0);
        /// <summary>
        /// Liste der Zeilen der Verbindungen.
        /// </summary>
        private IList<ConnectedItem> listItems;
        /// <summary>
        /// Liste der spalten
        /// </summary>
        private IList<ConnectionControlColumn> columnList;

        /// <summary>
        /// Grid column index (not a columnList index) whose name is passed to the sort comparer.
        /// </summary>
        private int sortColumn;
        private System.ComponentModel.ListSortDirection sortOrder;

        /// <summary>
        /// Set while ChangeColumns rebuilds the grid so width changes from adding columns are not
        /// stored back as user widths.
        /// </summary>
        private bool suppressColWithEvent = false;
        /// <summary>
        /// Set around each programmatic width assignment in CalculateColWidths so the
        /// ColumnWidthChanged handler does not recurse into it.
        /// </summary>
        private bool calculatingColumnWidths = false;
        /// <summary>
        /// While true, CellValueNeeded returns placeholders without calling the controller; see
        /// SuspendView and ResumeView.
        /// </summary>
        private bool suspendView = false;

        /// <summary>
        /// Set during bulk selection changes so the controller gets a single SelectedItemsChanged
        /// call afterwards instead of one per row.
        /// </summary>
        private bool suppressSelectionChange = false;

        /// <summary>
        /// Index of the connection last returned by GetNextConnection; the next search starts here.
        /// </summary>
        private int chacheSignalIndex;

        private IContainer components;

        #endregion
        /// <summary>
        /// Configures a read-only, full-row-select grid in virtual mode, so every cell value is
        /// pulled through CellValueNeeded instead of being stored in the grid.
        /// </summary>
        public SignalDetailedConnectionsControl()
        {
            //setting style
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);

            columnList = new List<ConnectionControlColumn>();
            listItems = new List<ConnectedItem>();
            sortOrder = System.ComponentModel.ListSortDirection.Ascending;

            InitializeComponent();


            this.AllowDrop = true;

            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            BackgroundColor = SystemColors.ControlLight;
            CausesValidation = false;
            GridColor = SystemColors.ControlLight;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ReadOnly = true;
            RowHeadersVisible = false;
            ScrollBars = ScrollBars.Vertical;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            VirtualMode = true;
            ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            // Makes rows four pixels shorter than the default template height.
            RowTemplate.Height -= 4;
            RowCount = 0;

            MouseClick += new MouseEventHandler(SignalViewControl_MouseClick);
            CellClick += new DataGridViewCellEventHandler(SignalViewControl_CellClick);
            DoubleClick += new EventHandler(SignalViewControl_DoubleClick);
            KeyDown += new KeyEventHandler(SignalViewControl_KeyDown);
            ColumnWidthChanged += new DataGridViewColumnEventHandler(SignalViewControl_ColumnWidthChanged);
            SelectionChanged += new EventHandler(SignalViewControl_SelectionChanged);
            CellValueNeeded += new DataGridViewCellValueEventHandler(SignalViewControl_CellValueNeeded);
            Resize += new EventHandler(SignalViewControl_Resize);
        }

        /// <summary>
        /// Keeps the divider at the same fraction of the width; with factor 0.5 and a new width of
        /// 800 the divider becomes 400. Before the divider is first set it stays -1 and
        /// CalculateColWidths returns at once.
        /// </summary>
        void SignalViewControl_Resize(object sender, EventArgs e)
        {
            if (columnsDivider != -1) // Falls Spaltenbreite bereits gesetzt
                columnsDivider = (int)(columnsDividerFactor * DisplayRectangle.Width);
            CalculateColWidths();
        }


        /// <summary>
        /// Supplies each virtual cell on demand: "1#" columns read the row's source signal, all
        /// others the destination signal, and the value comes from the controller's GetImage or
        /// GetText by column name.
        /// </summary>
        void SignalViewControl_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Requests for rows or columns beyond the current lists are ignored, which covers the
            // moments while the list or column map is being replaced.
            if (listItems.Count <= e.RowIndex ||
                mapColumn.Count <= e.ColumnIndex)
                return;

            ConnectableSignal sig;
            if (columnList[mapColumn[e.ColumnIndex]].Name.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
                sig = listItems[e.RowIndex].ItemSource;
            else
                sig = listItems[e.RowIndex].ItemDestination;

            if (columnList[mapColumn[e.ColumnIndex]].ContentTypes == ConnectionControlColumn.ColumnContentTypes.Image)
            {
                if (suspendView)
                    e.Value = Resources.Transparent_Icon;
                else
                {
                    string tooltip;
                    // The tooltip returned by the controller is not used here.
                    Image img = connectionControl.GetImage(columnList[mapColumn[e.ColumnIndex]].Name, this, sig, out tooltip);
                    e.Value = img;
                }
            }
            else
            {
                if (suspendView)
                    e.Value = string.Empty;
                else
                    e.Value = connectionControl.GetText(columnList[mapColumn[e.ColumnIndex]].Name, this, sig);
            }

            bool isSafe;
            // A multi-signal counts as safe only if every original signal is safe; with no
            // original signals it stays true.
            if (sig.SignalKind == SignalKind.MultiSignal)
            {
                isSafe = true;
                foreach (IIOSignal s in sig.OriginalSignals)
                    if (!s.IsSafeSignal)
                    {
                        isSafe = false;
                        break;
                    }
            }
            else
                isSafe = sig.OriginalSignal.IsSafeSignal;

            // Safe signals get a yellow background, all others white; the style is set on each
            // request, so it follows the current row contents after sorting.
            Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = isSafe ? Color.Yellow : Color.White;
        }

        void SignalViewControl_SelectionChanged(object sender, EventArgs e)
        {
            if (suppressSelectionChange)
                return;
            // Runs only for selection changes that are not part of a bulk update.
            connectionControl.SelectedItemsChanged(this);
        }

        void SignalViewControl_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (!suppressColWithEvent
                && !calculatingColumnWidths)
            {
                // The column directly left of the first right-hand column sits at the divider, so
                // its change moves the divider to the mouse x-position, clamped to
                // 0..DisplayRectangle.Width; with x = 350 and width 700 the factor becomes 0.5.
                if (e.Column.Index == indexColumnsRightStart - 1)
                {
                    Point pp = PointToClient(MousePosition);
                    columnsDivider = Math.Max(0, pp.X);
                    columnsDivider = Math.Min(DisplayRectangle.Width, columnsDivider);
                    columnsDividerFactor = (float)columnsDivider / DisplayRectangle.Width;
                }

                // The user's new width is remembered in the column definition and becomes the
                // preferred width in the next layout pass.
                columnList[mapColumn[e.Column.Index]].Width = e.Column.Width;
                CalculateColWidths();
            }
        }

        void SignalViewControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The menu key raises the same event with the same arguments as a right-click on a
            // cell.
            if (e.KeyValue == (int)Keys.Apps && ConnectionControlClick != null) // Menütaste
            {
                ConnectionControlClick2EventArgs arg = new ConnectionControlClick2EventArgs(false, false);
                ConnectionControlClick(this, arg);
            }
        }

        /// <summary>
        /// Raises ConnectionControlClick only when the double-click landed on a data cell, not on
        /// headers or empty space.
        /// </summary>
        void SignalViewControl_DoubleClick(object sender, EventArgs e)
        {
            Point pp = PointToClient(MousePosition);
            if (HitTest(pp.X, pp.Y).Type == DataGridViewHitTestType.Cell)
                if (ConnectionControlClick != null)
                {
                    ConnectionControlClick2EventArgs arg = new ConnectionControlClick2EventArgs(true, true);
                    ConnectionControlClick(this, arg);
                }
        }

        void SignalViewControl_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only header clicks (row index -1) sort; clicks on data cells return at once.
            if (e.RowIndex >= 0)
                return;
            // Clicking the current sort column toggles direction; a different column starts
            // ascending and every other glyph is cleared.
            if (sortColumn == e.ColumnIndex)
            {
                if (sortOrder == System.ComponentModel.ListSortDirection.Ascending)
                {
                    sortOrder = System.ComponentModel.ListSortDirection.Descending;
                    Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
                else
                {
                    sortOrder = System.ComponentModel.ListSortDirection.Ascending;
                    Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
            else
            {
                sortOrder = System.ComponentModel.ListSortDirection.Ascending;
                sortColumn = e.ColumnIndex;
                foreach (DataGridViewColumn col in Columns)
                    col.HeaderCell.SortGlyphDirection = SortOrder.None;
                Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            // The selection must be read before sorting, because SelectedItems maps row indices
            // into listItems and those indices change with the sort.
            IList<ConnectedItem> sources = SelectedItems;
            ((List<ConnectedItem>)listItems).Sort(new ObjectComparerConnections(connectionControl,
                sortOrder, Columns[sortColumn].Name, this));

            suppressSelectionChange = true;
            ClearSelection();

            // Rows are matched by the SystemName of source and destination, not by reference, and
            // each previously selected connection selects its first match only.
            foreach (ConnectedItem item in sources)
            {
                for (int i = 0; i < listItems.Count; i++)
                    if (listItems[i].ItemSource.SystemName == item.ItemSource.SystemName
                        && listItems[i].ItemDestination.SystemName == item.ItemDestination.SystemName)
                    {
                        Rows[i].Selected = true;
                        break;
                    }
            }

            // If nothing could be reselected, the first row is selected so a non-empty list always
            // ends with a selection.
            if (SelectedRows.Count == 0 && listItems.Count != 0)
            {
                Rows[0].Selected = true;
            }
            suppressSelectionChange = false;
            connectionControl.SelectedItemsChanged(this);
            Invalidate();


        }


        void SignalViewControl_MouseClick(object sender, MouseEventArgs e)
        {
            //Ist es eine Rechte Taste
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Right-clicking a row outside the current selection replaces the selection with
                // that row; right-clicking inside it keeps a multi-row selection for the menu.
                DataGridView.HitTestInfo hit = HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.Cell)
                {
                    if (!Rows[hit.RowIndex].Selected)
                    {
                        ClearSelection();
                        Rows[hit.RowIndex].Selected = true;
                    }
                    if (ConnectionControlClick != null)
                    {
                        ConnectionControlClick2EventArgs arg = new ConnectionControlClick2EventArgs(false, false);
                        ConnectionControlClick(this, arg);
                    }
                }
            }
        }


        /// <summary>
        /// Baut die Spalten neu auf
        /// </summary>
        public void ChangeColumns()
        {
            // Rebuilds the grid columns from the controller: image columns for image content, text
            // columns otherwise, with programmatic sort mode so the grid itself never reorders
            // rows.
            suppressColWithEvent = true;
            ResetMapColumns();

            SuspendLayout();
            Columns.Clear();
            foreach (int col in mapColumn)
            {
                // The column is added to the grid, which owns it from then on.
                DataGridViewColumn ct = (columnList[col].ContentTypes != ConnectionControlColumn.ColumnContentTypes.Image) ?
                    (DataGridViewColumn)new DataGridViewTextBoxColumn() :
                    (DataGridViewColumn)new DataGridViewImageColumn();
                {
                    ct.HeaderText = columnList[col].HeaderText;
                    ct.Name = columnList[col].Name;
                    ct.SortMode = DataGridViewColumnSortMode.Programmatic;
                    switch (columnList[col].HorizontalAlignment)
                    {
                        default:
                            ct.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            break;
                        case ConnectionControlColumn.Alignment.Center:
                            ct.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            break;
                        case ConnectionControlColumn.Alignment.Right:
                            ct.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            break;
                    }
                    Columns.Add(ct);
                }
            }

            // These indices assume at least two visible columns before the first "2#" column; the
            // two columns around the divider and the one before them get fixed widths controlled
            // by CalculateColWidths.
            Columns[indexColumnsRightStart - 2].Resizable = DataGridViewTriState.False;
            Columns[indexColumnsRightStart - 1].Resizable = DataGridViewTriState.False;
            Columns[indexColumnsRightStart].Resizable = DataGridViewTriState.False;

            foreach (DataGridViewColumn col in Columns)
                col.HeaderCell.SortGlyphDirection = SortOrder.None;
            // Restores the sort glyph on the kept sort column if it still exists in the new column
            // set.
            if (Columns.Count > sortColumn)
                Columns[sortColumn].HeaderCell.SortGlyphDirection =
                    sortOrder == System.ComponentModel.ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;

            CalculateColWidths();
            ResumeLayout();
            suppressColWithEvent = false;
        }

        /// <summary>
        /// Reloads the column definitions, rebuilds mapColumn from the visible ones and finds the
        /// left/right boundary.
        /// </summary>
        private void ResetMapColumns()
        {
            columnList = new List<ConnectionControlColumn>(connectionControl.GetColumns(this));
            mapColumn = new List<int>(0);
            for (int i = 0; i < columnList.Count; i++)
            {
                if (columnList[i].Visible)
                    mapColumn.Add(i);
            }

            indexColumnsRightStart = -1;
            for (int i = 0; i < mapColumn.Count; i++)
            {
                if (columnList[mapColumn[i]].Name.StartsWith("2#", StringComparison.OrdinalIgnoreCase))
                {
                    indexColumnsRightStart = i;
                    break;
                }
            }

            // Runs before the old grid columns are cleared, so Columns[sortColumn] still names the
            // previous sort column; if there were no columns or that name is no longer visible,
            // the controller's default column is chosen, and if that is not visible either
            // sortColumn keeps its value.
            if (Columns.Count <= 0 || !IsColumnAvailable(Columns[sortColumn].Name))
            {
                string defcol = connectionControl.GetDefaultColumn(this);
                for (int i = 0; i < mapColumn.Count; i++)
                    if (columnList[mapColumn[i]].Name == defcol)
                    {
                        sortColumn = i;
                        return;
                    }
            }
        }



        /// <summary>
        /// Handles both ItemsChanged and ItemsUpdate: replaces the rows with the controller's
        /// filtered connections, sorts them, restores the selection and tries to keep the scroll
        /// position.
        /// </summary>
        void connectionControl_ItemsChanged(object sender, EventArgs e)
        {
            IList<ConnectedItem> sources = SelectedItems;
            // The top row and the selection are captured before the list is replaced; the top row
            // is clamped to the new last index (0 for an empty list).
            int scroll = FirstDisplayedCell == null ? 0 : FirstDisplayedCell.RowIndex;
            SuspendLayout();
            listItems = new List<ConnectedItem>(connectionControl.FilteredConnections);
            scroll = Math.Min(scroll, listItems.Count > 0 ? listItems.Count - 1 : 0);

            ClearSelection();
            // Setting RowCount to 0 first drops every existing row before the new count is set.
            RowCount = 0;
            RowCount = listItems.Count;

            // Sorting is skipped on an empty list.
            if (listItems.Count > 0)// Falls was zu sortieren ist
            {
                ((List<ConnectedItem>)listItems).Sort(new ObjectComparerConnections(connectionControl,
                    sortOrder, Columns[sortColumn].Name, this));
            }

            suppressSelectionChange = true;
            ClearSelection();

            foreach (ConnectedItem item in sources)
            {
                for (int i = 0; i < listItems.Count; i++)
                    if (listItems[i].ItemSource.SystemName == item.ItemSource.SystemName
                        && listItems[i].ItemDestination.SystemName == item.ItemDestination.SystemName)
                    {
                        Rows[i].Selected = true;
                        break;
                    }
            }

            if (SelectedRows.Count == 0 && listItems.Count != 0)
            {
                Rows[0].Selected = true;
            }
            suppressSelectionChange = false;
            connectionControl.SelectedItemsChanged(this);

            // Scrolls back to the previous top row, then, if the topmost selected row is not fully
            // visible there, scrolls to put it at the top.
            if (SelectedRows.Count > 0)
            {
                int end = SelectedRowsSortedIndex[0];
                FirstDisplayedCell = Rows[scroll].Cells[0];
                if (end < FirstDisplayedCell.RowIndex ||
                    end >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
                    FirstDisplayedCell = Rows[end].Cells[0];
            }
            Invalidate();
            ResumeLayout();
            CalculateColWidths();
        }
        /// <summary>
        /// Sucht den angegebenen Text und markiert entsprechende Zeile
        /// </summary>
        public bool FindNextText(string text, bool fromCurrent)
        {
            if (string.IsNullOrEmpty(text))
                throw new ArgumentException("Text can not be null or empty!", "text");

            int cur = -1;
            if (fromCurrent && SelectedRows.Count != 0)
                cur = SelectedRowsSortedIndex[0];

            ConnectableSignal sig;
            for (int i = cur + 1; i < RowCount; i++)
            {
                foreach (int col in mapColumn)
                    if (columnList[col].ContentTypes == ConnectionControlColumn.ColumnContentTypes.Text)
                    {
                        if (columnList[col].Name.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
                            sig = listItems[i].ItemSource;
                        else
                            sig = listItems[i].ItemDestination;
                        if (connectionControl.GetText(columnList[col].Name, this, sig).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            ClearSelection();
                            Rows[i].Selected = true;

                            if (i < FirstDisplayedCell.RowIndex ||
                                i >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false)) // Ob zeile sichtbar ist
                                FirstDisplayedCell = Rows[i].Cells[0]; // zur Zeile scrollen

                            return true;
                        }
                    }
            }
            return false;
        }
        /// <summary>
        /// Sucht den angegebenen Text und markiert entsprechende Zeile
        /// </summary>
        public bool FindPreviousText(string text, bool fromCurrent)
        {
            if (string.IsNullOrEmpty(text))
                throw new ArgumentException("Text can not be null or empty!", "text");

            int cur = RowCount;
            if (fromCurrent && SelectedRows.Count != 0)
                cur = SelectedRowsSortedIndex[0];

            ConnectableSignal sig;
            for (int i = cur - 1; i >= 0; i--)
            {
                foreach (int col in mapColumn)
                    if (columnList[col].ContentTypes == ConnectionControlColumn.ColumnContentTypes.Text)
                    {
                        if (columnList[col].Name.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
                            sig = listItems[i].ItemSource;
                        else
                            sig = listItems[i].ItemDestination;
                        if (connectionControl.GetText(columnList[col].Name, this, sig).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            ClearSelection();
                            Rows[i].Selected = true;
                            if (i < FirstDisplayedCell.RowIndex ||
                                i >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false)) // wenn zeile übeschriten wird
                            {
                                // Scrolls so the match is the last fully visible row: with the
                                // match at row 50 and 20 rows displayed the top row becomes 31; a
                                // negative result is clamped to row 0.
                                int newpos = i - DisplayedRowCount(false) + 1; // muß die zweite zeile auch angezeigt werden
                                if (newpos < 0)
                                    newpos = 0;
                                FirstDisplayedCell = Rows[newpos].Cells[0]; // daher anpassung
                            }
                            return true;
                        }
                    }
            }
            return false;
        }
        /// <summary>
        /// Wählt alle Verbindungen der Liste aus.
        /// </summary>
        /// <param name="list">Liste der zu markierenden Verbindungen</param>
        /// <param name="currentItem">Aktuell zu marktierende Verbindung</param>
        public void SelectSignals(IList<ConnectedItem> list, ConnectedItem currentItem)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            SuspendLayout();
            suppressSelectionChange = true;
            ClearSelection();
            int currentIndex = -1;
            foreach (ConnectedItem item in list)
            {
                int next = 0;
                foreach (ConnectedItem listItem in listItems)
                {
                    if (listItem.ItemSource.SystemName == item.ItemSource.SystemName
                        && listItem.ItemDestination.SystemName == item.ItemDestination.SystemName)
                    {
                        Rows[next].Selected = true;
                        // Only the entry equal to currentItem records its row as the one to scroll
                        // to; a null currentItem records none.
                        if (currentItem == null
                            || currentItem.ItemSource.SystemName != item.ItemSource.SystemName
                            || currentItem.ItemDestination.SystemName != item.ItemDestination.SystemName)
                            break;
                        currentIndex = next;
                        break;
                    }
                    next++;
                }
            }
            suppressSelectionChange = false;
            connectionControl.SelectedItemsChanged(this);

            // A current row at index 0 falls through to the second branch, which scrolls to the
            // topmost selected row and so reaches row 0 as well.
            if (currentIndex > 0 && SelectedRows.Contains(Rows[currentIndex]))
            {
                if (currentIndex < FirstDisplayedCell.RowIndex ||
                    currentIndex >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false)) // Ob zeile sichtbar ist
                    FirstDisplayedCell = Rows[currentIndex].Cells[0]; // zur Zeile scrollen
            }
            else if (SelectedRows.Count > 0)
            {
                int end = SelectedRowsSortedIndex[0];
                if (end < FirstDisplayedCell.RowIndex ||
                    end >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false)) // Ob zeile sichtbar ist
                    FirstDisplayedCell = Rows[end].Cells[0]; // zur Zeile scrollen
            }

            ResumeLayout();
        }


        /// <summary>
        /// Wird bei Kontextmenü-Anforderung oder Doppelklick ausgelöst.
        /// </summary>
        public event EventHandler<ConnectionControlClick2EventArgs> ConnectionControlClick;


        /// <summary>
        /// Connects the control to its controller; both ItemsChanged and ItemsUpdate trigger a full
        /// reload. The divider starts at half the width, matching the default factor of 0.5.
        /// </summary>
        public void InitializeControl(IConnectionControl connectionController)
        {
            if (connectionController == null)
                throw new ArgumentNullException("connectionController");

            connectionControl = connectionController;
            connectionControl.ItemsChanged += new EventHandler(connectionControl_ItemsChanged);
            connectionControl.ItemsUpdate += new EventHandler(connectionControl_ItemsChanged);
            columnsDivider = DisplayRectangle.Width / 2;

            foreach (DataGridViewColumn col in Columns)
                col.HeaderCell.SortGlyphDirection = SortOrder.None;
            if (Columns.Count > sortColumn)
                Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
        }

        /// <summary>
        /// Liest die ausgewählte Verbindugnen
        /// </summary>
        public IList<ConnectedItem> SelectedItems
        {
            // Returns a new list of the selected connections in ascending row order.
            get
            {
                IList<ConnectedItem> items = new List<ConnectedItem>(0);
                foreach (int index in SelectedRowsSortedIndex)
                    items.Add(listItems[index]);
                return items;
            }
        }

        /// <summary>
        /// Returns the connection in the row after the given one, searching from the cached index
        /// to the end and then from 0 up to the cache. If the match is the last row, that same
        /// connection is returned. Example with 5 rows: a connection in row 2 yields row 3 and
        /// caches 3; a connection in row 4 yields row 4 again. Throws ArgumentException when no row
        /// matches by SystemName pair.
        /// </summary>
        public ConnectedItem GetNextConnection(ConnectedItem connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            for (int i = chacheSignalIndex; i < listItems.Count; i++)
            {
                if (listItems[i].ItemSource.SystemName == connection.ItemSource.SystemName
                    && listItems[i].ItemDestination.SystemName == connection.ItemDestination.SystemName)
                {
                    if (i < listItems.Count - 1)
                        i++;
                    chacheSignalIndex = i;
                    return listItems[i];
                }
            }
            for (int i = 0; i < chacheSignalIndex; i++)
            {
                if (listItems[i].ItemSource.SystemName == connection.ItemSource.SystemName
                    && listItems[i].ItemDestination.SystemName == connection.ItemDestination.SystemName)
                {
                    if (i < listItems.Count - 1)
                        i++;
                    chacheSignalIndex = i;
                    return listItems[i];
                }
            }
            throw new ArgumentException("Connection not found!", "connection");
        }

        /// <summary>
        /// Lays out both groups inside the divider. The column left of the divider copies the
        /// stored width of the first right column. Left group: the rightmost column keeps its
        /// width, earlier ones get the room left of the divider minus stored widths before them,
        /// capped at their own stored width, and the second-to-last takes all remaining room.
        /// Example: divider 300, stored widths 100, 80, 20 give 100, 180, 20. Right group (width
        /// 700): the first keeps its width, later ones are capped the same way and the last takes
        /// the rest: 20, 150, 230.
        /// </summary>
        private void CalculateColWidths()
        {
            if (columnsDivider == -1)// Standardwert keine Berechnung
                return;

            if (Columns.Count == 0)// Ohne Spalten auch nichts machen
                return;

            // Clamps the divider to 0..DisplayRectangle.Width before it is used.
            if (columnsDivider < 0)// Korrektur falls negativ
                columnsDivider = 0;
            if (columnsDivider > DisplayRectangle.Width)// Korrektur falls zu groß
                columnsDivider = DisplayRectangle.Width;

            columnList[mapColumn[indexColumnsRightStart - 1]].Width =
                columnList[mapColumn[indexColumnsRightStart]].Width;

            int maxLeft = indexColumnsRightStart - 1;
            // Gibt die Spaltenbreiten der linken tabellen aus
            for (int i = 0; i <= maxLeft; i++)
            {
                int colWidth = 0;
                if (i == maxLeft)
                {
                    colWidth = columnList[mapColumn[i]].Width;
                }
                else
                {
                    colWidth = columnsDivider - columnList[mapColumn[maxLeft]].Width;
                    {
                        for (int j = 0; j < i; j++)
                            colWidth -= columnList[mapColumn[j]].Width;
                    }

                    // Any column whose remaining room is zero or negative collapses to width 0.
                    if (i != maxLeft - 1 || colWidth <= 0)
                    {
                        if (colWidth > 0)
                            colWidth = Math.Min(colWidth, columnList[mapColumn[i]].Width);
                        else
                            colWidth = 0;
                    }
                }

                calculatingColumnWidths = true;
                Columns[i].Width = colWidth;
                calculatingColumnWidths = false;
            }

            // Gibt die Spaltenbreite für die rechte Tabelle aus
            int maxRight = mapColumn.Count - 1;
            for (int i = indexColumnsRightStart; i <= maxRight; i++)
            {
                int colWidth = 0;
                if (i == indexColumnsRightStart)
                {
                    colWidth = columnList[mapColumn[i]].Width;
                }
                else
                {
                    colWidth = DisplayRectangle.Width - columnsDivider;
                    for (int j = indexColumnsRightStart; j < i; j++)
                        colWidth -= columnList[mapColumn[j]].Width;

                    if (i != maxRight || colWidth <= 0)
                    {
                        if (colWidth > 0)
                            colWidth = Math.Min(colWidth, columnList[mapColumn[i]].Width);
                        else
                            colWidth = 0;
                    }
                }

                calculatingColumnWidths = true;
                Columns[i].Width = colWidth;
                calculatingColumnWidths = false;
            }
        }

        /// <summary>
        /// Checks whether a visible column has exactly this name; the comparison is case-sensitive.
        /// </summary>
        private bool IsColumnAvailable(string columnName)
        {
            bool avalibe = false;
            foreach (int colIndex in mapColumn)
                if (columnList[colIndex].Name.Equals(columnName))
                {
                    avalibe = true;
                    break;
                }
            return avalibe;
        }

        /// <summary>
        /// Gibt die Sortierrichtung zurück
        /// </summary>
        public System.ComponentModel.ListSortDirection SortColumnOrder
        {
            get { return sortOrder; }
        }
        /// <summary>
        /// Setzt/Liest den Trenner zwischen links- (In Pixel) und
        /// Rechtssortiert.
        /// </summary>
        public int SplitterDistance
        {
            // Returns -1 until the divider has been set.
            get
            {
                return columnsDivider;
            }
            set
            {
                // Setting the divider also recomputes the factor used on resize, then reapplies
                // the layout.
                columnsDivider = value;
                columnsDividerFactor = (float)columnsDivider / DisplayRectangle.Width;
                CalculateColWidths();
            }
        }
        public string SortColumnName
        {
            get
            {
                // With no columns there is no sort column, so an empty name is returned.
                if (Columns.Count == 0)
                    return string.Empty;
                return Columns[sortColumn].Name;
            }
        }

        /// <summary>
        /// Indices of the selected rows, sorted ascending so element 0 is the topmost selected row.
        /// </summary>
        private IList<int> SelectedRowsSortedIndex
        {
            get
            {
                List<int> rows = new List<int>();
                foreach (DataGridViewRow selIndex in SelectedRows)
                    rows.Add(selIndex.Index);

                rows.Sort();
                return rows;
            }
        }
        /// <summary>
        /// Makes cells show only a transparent image or empty text without calling the controller
        /// until ResumeView.
        /// </summary>
        public void SuspendView()
        {
            suspendView = true;
        }

        /// <summary>
        /// Repaints so every displayed cell is requested again with real values.
        /// </summary>
        public void ResumeView()
        {
            suspendView = false;
            Invalidate();
        }

        /// <summary>
        /// Disposes the component container, when one exists, as part of disposing the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
