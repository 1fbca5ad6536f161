/*
 * Shows a list of ConnectableSignal items in a virtual-mode grid and reports selection changes,
 * clicks and drag-and-drop link requests back to an IConnectionControl. InitializeControl must run
 * first: it stores the controller and subscribes to its ItemsChanged and ItemsUpdate events.
 * ChangeColumns builds grid columns from the controller's column list. ItemsChanged reloads, sorts
 * and reselects the rows, and CellValueNeeded fetches each cell's text or image on demand through
 * mapColumn. Selection is set by hand: mouse and key handlers set Rows[i].Selected while
 * suppressSelectionChange is true, then notify the controller once. lastSelectedIndex and
 * shiftStartIndex are anchors shared by the mouse handlers, the keyboard handlers and
 * SelectSignals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.SignalConnection;
using System.Drawing;
using System.ComponentModel;

namespace Syritia.SignalConnection.Controls
{
  public partial class SignalViewControl : DataGridView
  {
    #region Variables

    /// <summary>
    /// Set only by InitializeControl; the handlers below dereference it without a null check, so
    /// the control must be initialized before it gets items, columns or input.
    /// </summary>
    private IConnectionControl connectionControl;
    /// <summary>
    /// Decides which columns have a fixed width and which take the leftover space in ChangeColumns
    /// and CalculateColWidths; its negation is passed to DragSignalsToConnect.
    /// </summary>
    private bool isSource = true;

    /// <summary>
    /// Row i of the grid always shows listItems[i]. It is sorted in place through a cast to
    /// List&lt;ConnectableSignal&gt;, so any replacement must also be a List.
    /// </summary>
    IList<ConnectableSignal> listItems;
    /// <summary>
    /// Every column reported by the controller, hidden ones included, with the stored preferred
    /// widths that CalculateColWidths reads.
    /// </summary>
    IList<ConnectionControlColumn> columnList;
    /// <summary>
    /// Maps a grid column index to a columnList index, for visible columns only. For example, if
    /// columns A, B and C are reported and B is hidden, mapColumn is [0, 2], so grid column 1 reads
    /// columnList[2].
    /// </summary>
    IList<int> mapColumn = new List<int>(0);

    /// <summary>
    /// Index of the sort column in the grid (a mapColumn position), not in columnList.
    /// </summary>
    int sortColumn;
    ListSortDirection sortOrder;
    /// <summary>
    /// The first two keep ColumnWidthChanged from storing widths that ChangeColumns or
    /// CalculateColWidths set; suspendView makes CellValueNeeded return blank values without asking
    /// the controller.
    /// </summary>
    bool suppressColWithEvent, calculatingColumnWidths, suspendView;
    /// <summary>
    /// shiftStartIndex is the fixed end of a Shift range; lastSelectedIndex is the moving end that
    /// the keyboard navigation steps from.
    /// </summary>
    int shiftStartIndex, lastSelectedIndex;
    /// <summary>
    /// DateTime ticks at which the pointer first hovered in an auto-scroll edge zone during a drag;
    /// 0 means it is not hovering there.
    /// </summary>
    long delayTicks = 0;
    /// <summary>
    /// Re-entrancy guard for the SelectionChanged handler.
    /// </summary>
    bool inSelectionChanged;
    bool suppressSelectionChange;
    /// <summary>
    /// Row where GetNextSignal last stopped; the next search starts there.
    /// </summary>
    int chacheSignalIndex;
    private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
    /// <summary>
    /// Selection worked out on mouse down but applied only on mouse up or when a drag starts.
    /// Pressing on an existing multi-row selection can therefore drag the whole set without
    /// collapsing it first.
    /// </summary>
    private IList<ConnectableSignal> selectedItemsDown;
    #endregion

    #region Events

    /// <summary>
    /// Raised with (false, false) for a right click on a cell and for the Apps key, and with (true,
    /// true) for a double click on a cell.
    /// </summary>
    public event EventHandler<ConnectionControlClick2EventArgs> ConnectionControlClick;
    
    #endregion

    #region Constructors

    /// <summary>
    /// Sets up a read-only, full-row-select grid in virtual mode and wires the handlers. It holds
    /// no rows until the controller's ItemsChanged fires.
    /// </summary>
    public SignalViewControl()
    {
      // Double buffering, with all painting done in WM_PAINT, to cut flicker when the virtual
      // cells repaint.
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.EnableNotifyMessage, true);
      

      columnList = new List<ConnectionControlColumn>();
      listItems = new List<ConnectableSignal>();

      selectedItemsDown = new List<ConnectableSignal>();

      sortOrder = ListSortDirection.Ascending;

      // Creates the components container that Dispose releases.
      InitializeComponent();

      // DragOver and DragDrop are only raised when AllowDrop is set.
      AllowDrop = true;

      // setup view
      this.AllowUserToAddRows = false;
      this.AllowUserToDeleteRows = false;
      this.AllowUserToResizeRows = false;
      this.BackgroundColor = System.Drawing.SystemColors.ControlLight;
      this.CausesValidation = false;
      this.GridColor = System.Drawing.SystemColors.ControlLight;

      this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.ReadOnly = true;
      this.RowHeadersVisible = false;
      // Only a vertical scroll bar, because CalculateColWidths fits the columns to the display
      // width.
      this.ScrollBars = ScrollBars.Vertical;
      this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      // Cell values are not stored in the grid; CellValueNeeded reads them from listItems each
      // time a cell is painted.
      this.VirtualMode = true;
      this.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
      // Rows are made 4 pixels shorter than the template's default height.
      this.RowTemplate.Height = this.RowTemplate.Height - 4;

      

      // Empty until connectionControl_ItemsChanged sets RowCount to the item count.
      this.RowCount = 0;

      // setup events
      MouseClick += new MouseEventHandler(SignalViewControl_MouseClick);
      // Only header clicks get through to CellClick (see OnCellMouseDown/OnCellMouseUp); it does
      // the sorting.
      CellClick += new DataGridViewCellEventHandler(SignalViewControl_CellClick);
      DoubleClick += new EventHandler(SignalViewControl_DoubleClick);
      KeyDown += new KeyEventHandler(SignalViewControl_KeyDown);

      ColumnWidthChanged += new DataGridViewColumnEventHandler(SignalViewControl_ColumnWidthChanged);
      SelectionChanged += new EventHandler(SignalViewControl_SelectionChanged);
      CellValueNeeded += new DataGridViewCellValueEventHandler(SignalViewControl_CellValueNeeded);
      Resize += new EventHandler(SignalViewControl_Resize);

      this.MouseDown += new MouseEventHandler(SignalViewControl_MouseDown);
      this.MouseUp += new MouseEventHandler(SignalViewControl_MouseUp);
      this.MouseMove += new MouseEventHandler(SignalViewControl_MouseMove);
      this.DragOver += new DragEventHandler(SignalViewControl_DragOver);
      this.DragDrop += new DragEventHandler(SignalViewControl_DragDrop);
      
    }

    /// <summary>
    /// Applies the selection prepared in MouseDown. Items are matched to rows by SystemName, taking
    /// the first row that matches, and the controller is told once at the end.
    /// </summary>
    private void SignalViewControl_MouseUp(object sender, MouseEventArgs e)
    {
      dragBoxFromMouseDown = Rectangle.Empty;

      // Stops SelectionChanged from notifying the controller once for each row changed below.
      suppressSelectionChange = true;

      ClearSelection();

      foreach (ConnectableSignal csItem in selectedItemsDown)
      {
        for (int i = 0; i < listItems.Count; i++)
        {
          
          if ((listItems[i]).SystemName == csItem.SystemName)
          {
            this.Rows[i].Selected = true;
            break;
          }
        }
      }
      
      suppressSelectionChange = false;

      connectionControl.SelectedItemsChanged(this);

      // Emptied so the next mouse up does not apply the same selection again.
      selectedItemsDown.Clear();
    }

    /// <summary>
    /// Works out which rows a left press on a cell should select, since OnCellMouseDown keeps the
    /// grid from doing this. Shift selects the rows between shiftStartIndex and the hit row,
    /// inclusive, in either direction: with the anchor at 5, clicking row 2 selects rows 2 through
    /// 5. Control toggles the hit row within the current selection. A plain click keeps only the
    /// hit row.
    /// </summary>
    private void SignalViewControl_MouseDown(object sender, MouseEventArgs e)
    {
      DataGridView.HitTestInfo hit = HitTest(e.X, e.Y);

      if (e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.Cell)
      {
        // The drag box is DragSize wide and centred on the press point; MouseMove starts a drag
        // only once the pointer leaves it.
        Size dragSize = SystemInformation.DragSize;

        dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                                 e.Y - (dragSize.Height / 2)),
                                                                 dragSize);

        

        // ModifierKeys must be exactly Shift or exactly Control, so Shift+Control falls through to
        // the plain-click branch.
        if (ModifierKeys == Keys.Shift)
        {
          // The Shift branch leaves shiftStartIndex alone, so repeated Shift clicks keep extending
          // from the same anchor.
          selectedItemsDown.Clear();

          if (shiftStartIndex < hit.RowIndex)
          {
            for (int i = shiftStartIndex; i <= hit.RowIndex; i++)
            {
              selectedItemsDown.Add(listItems[i]);
            }
          }
          else
          {
            for (int i = hit.RowIndex; i <= shiftStartIndex; i++)
            {
              selectedItemsDown.Add(listItems[i]);
            }
          }
        }
        else if (ModifierKeys == Keys.Control)
        {
          // SelectedItems builds a new list, so this toggle edits a copy and not the grid's
          // selection; the grid changes only when MouseUp applies it.
          selectedItemsDown = this.SelectedItems;
          if (selectedItemsDown.Contains(listItems[hit.RowIndex]))
          {
            selectedItemsDown.Remove(listItems[hit.RowIndex]);
          }
          else
          {
            selectedItemsDown.Add(listItems[hit.RowIndex]);
          }
          shiftStartIndex = hit.RowIndex;
        }
        else
        {
          selectedItemsDown.Clear();
          selectedItemsDown.Add(listItems[hit.RowIndex]);
          shiftStartIndex = hit.RowIndex;
        }
        // The hit row becomes the keyboard's moving end whatever the modifier.
        lastSelectedIndex = hit.RowIndex;
      }
      else
      {
        // A press outside a cell, or with another button, cancels any pending drag.
        dragBoxFromMouseDown = Rectangle.Empty;
      }
    }

    /// <summary>
    /// Only left-button presses on the column header row (RowIndex -1) reach the base handling.
    /// Presses on data rows skip it, so the grid does not change the row selection itself.
    /// </summary>
    protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      if (e.Button == MouseButtons.Left && e.RowIndex == -1)
      {
        base.OnCellMouseDown(e);
      }
    }

    /// <summary>
    /// Mirrors OnCellMouseDown for release, so only left-button header releases reach the base
    /// grid.
    /// </summary>
    protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      if (e.Button == MouseButtons.Left && e.RowIndex == -1)
      {
        base.OnCellMouseUp(e);
      }
    }

    /// <summary>
    /// Handles navigation keys itself and returns without calling base, so the grid's own arrow,
    /// Home, End, PageUp (Prior) and PageDown (Next) handling never runs. With no items it returns
    /// at once and skips base for every key.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      if (listItems.Count == 0)
      {
        return;
      }

      if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Next ||
        e.KeyCode == Keys.Prior || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
      {

        // The two loops cut the selection down to the unbroken run of rows that contains
        // lastSelectedIndex. Walking outward from it, every selected row found after an unselected
        // one is deselected. Example: rows 2, 3, 5 and 6 are selected and lastSelectedIndex is 6;
        // the upward walk meets unselected row 4, then deselects 3 and 2, leaving 5 and 6.
        if (ModifierKeys == Keys.Shift)
        {
          bool lastWasReselected = false;
          for (int i = lastSelectedIndex; i >= 0; i--)
          {
            if (!Rows[i].Selected)
            {
              lastWasReselected = true;
            }
            else
            {
              if (lastWasReselected)
              {
                this.Rows[i].Selected = false;
              }
            }
          }

          lastWasReselected = false;
          for (int i = lastSelectedIndex; i < Rows.Count; i++)
          {
            if (!Rows[i].Selected)
            {
              lastWasReselected = true;
            }
            else
            {
              if (lastWasReselected)
              {
                this.Rows[i].Selected = false;
              }
            }
          }
          

          // Shift+Up moves the end up by one row, clamped at 0. If the new row is already
          // selected, the range is shrinking, so the old end row is deselected. Example: 5 through
          // 7 selected, end at 7: the end becomes 6 and row 7 is deselected. Otherwise the new row
          // is added. At row 0 the end stays put.
          if (e.KeyCode == Keys.Up)
          {
            int curIter = lastSelectedIndex;
            lastSelectedIndex--;
            if (lastSelectedIndex < 0)
            {
              lastSelectedIndex = 0;
            }
            
            suppressSelectionChange = true;
            if (Rows[lastSelectedIndex].Selected && curIter != 0)
            {
              Rows[curIter].Selected = false;
            }
            else
            {
              Rows[lastSelectedIndex].Selected = true;
            }
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            // Scrolls only when the new end row is above the first displayed row.
            if (lastSelectedIndex < this.FirstDisplayedCell.RowIndex)
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex].Cells[0];
            }
          }
          // Shift+Down mirrors Shift+Up, clamped at the last row.
          if (e.KeyCode == Keys.Down)
          {
            int curIter = lastSelectedIndex;
            lastSelectedIndex++;
            if (lastSelectedIndex >= this.Rows.Count)
            {
              lastSelectedIndex = this.Rows.Count - 1;
            }
            
            suppressSelectionChange = true;
            if (Rows[lastSelectedIndex].Selected && curIter != this.Rows.Count - 1)
            {
              Rows[curIter].Selected = false;
            }
            else
            {
              Rows[lastSelectedIndex].Selected = true;
            }
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            // The last fully shown row is first + DisplayedRowCount(false) - 1. Example: first 10
            // with 20 shown gives 29; an end at 30 scrolls the view so row 30 is the bottom row,
            // with first = 11.
            if (this.FirstDisplayedCell.RowIndex + this.DisplayedRowCount(false) - 1 < lastSelectedIndex)
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex - this.DisplayedRowCount(false) + 1].Cells[0];
            }
          }

          // Shift+Home selects from row 0 down to the topmost selected row. The old selection is
          // dropped unless the end is already that top row. Example: rows 4 through 6 selected
          // with the end at 6 gives rows 0 through 4; with the end at 4 it gives rows 0 through 6.
          if (e.KeyCode == Keys.Home)
          {
            suppressSelectionChange = true;
            int curInd = 0;
            if (SelectedRows.Count > 0)
            {
              curInd = this.SelectedRowsSortedIndex[0];
            }
            if (lastSelectedIndex != curInd)
            {
              ClearSelection();
            }
            lastSelectedIndex = 0;
            for (int i = lastSelectedIndex; i <= curInd; i++)
            {
              this.Rows[i].Selected = true;
            }
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            this.FirstDisplayedCell = this.Rows[0].Cells[0];
          }
          // Shift+End is the mirror of Shift+Home: it selects from the bottommost selected row to
          // the last row.
          if (e.KeyCode == Keys.End)
          {
            suppressSelectionChange = true;
            int curInd = this.Rows.Count - 1;
            if (this.SelectedRows.Count > 0)
            {
              curInd = this.SelectedRowsSortedIndex[this.SelectedRowsSortedIndex.Count - 1];
            }
            if (lastSelectedIndex != curInd)
            {
              ClearSelection();
            }
            lastSelectedIndex = this.Rows.Count - 1;
            for (int i = curInd; i <= lastSelectedIndex; i++)
            {
              this.Rows[i].Selected = true;
            }
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (this.Rows.Count > this.DisplayedRowCount(false))
            {
              this.FirstDisplayedCell = this.Rows[this.Rows.Count - this.DisplayedRowCount(false)].Cells[0];
            }
            else
            {
              this.FirstDisplayedCell = this.Rows[0].Cells[0];
            }
          }

          // Shift+PageDown moves the end down one page, clamped at the last row, and selects
          // between the bottommost selected row and the new end. Example: 100 rows, 20 shown, rows
          // 10 through 12 selected, end 12: nothing is cleared, the end becomes 32, and rows 10
          // through 32 end up selected.
          if (e.KeyCode == Keys.Next)
          {
            suppressSelectionChange = true;
            int curInd = this.Rows.Count - 1;
            if (this.SelectedRows.Count > 0)
            {
              curInd = this.SelectedRowsSortedIndex[this.SelectedRowsSortedIndex.Count - 1];
            }
            if (lastSelectedIndex != curInd)
            {
              ClearSelection();
            }
            lastSelectedIndex += this.DisplayedRowCount(false);
            if (lastSelectedIndex > this.Rows.Count - 1)
            {
              lastSelectedIndex = this.Rows.Count - 1;
            }

            int minInd = Math.Min(curInd, lastSelectedIndex);
            int maxInd = Math.Max(curInd, lastSelectedIndex);
            for (int i = minInd; i <= maxInd; i++)
            {
              this.Rows[i].Selected = true;
            }
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            // Scrolls so the new end is the bottom row on screen when the list is longer than one
            // page.
            if (this.Rows.Count > this.DisplayedRowCount(false))
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex - this.DisplayedRowCount(false) + 1].Cells[0];
            }
            else
            {
              this.FirstDisplayedCell = this.Rows[0].Cells[0];
            }
          }
          // Shift+PageUp mirrors Shift+PageDown: the end moves up one page, clamped at 0, and is
          // scrolled to the top.
          if (e.KeyCode == Keys.Prior)
          {
            suppressSelectionChange = true;
            int curInd = 0;
            if (this.SelectedRows.Count > 0)
            {
              curInd = this.SelectedRowsSortedIndex[0];
            }
            if (lastSelectedIndex != curInd)
            {
              ClearSelection();
            }
            lastSelectedIndex -= this.DisplayedRowCount(false);
            if (lastSelectedIndex < 0)
            {
              lastSelectedIndex = 0;
            }

            int minInd = Math.Min(curInd, lastSelectedIndex);
            int maxInd = Math.Max(curInd, lastSelectedIndex);
            for (int i = minInd; i <= maxInd; i++)
            {
              this.Rows[i].Selected = true;
            }
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            this.FirstDisplayedCell = this.Rows[lastSelectedIndex].Cells[0];
          }
          
        }
        else if (ModifierKeys == Keys.Control)
        {
          // Control+navigation always leaves one row selected: Up or Home goes to the first row,
          // Down or End to the last row, and PageDown or PageUp move one page.
          if(e.KeyCode == Keys.Up || e.KeyCode == Keys.Home)
          {
            lastSelectedIndex = 0;
            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[0].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            this.FirstDisplayedCell = this.Rows[0].Cells[0];
          }
          if(e.KeyCode == Keys.Down || e.KeyCode == Keys.End)
          {
            lastSelectedIndex = this.Rows.Count - 1;
            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (this.Rows.Count > this.DisplayedRowCount(false))
            {
              this.FirstDisplayedCell = this.Rows[this.Rows.Count - this.DisplayedRowCount(false)].Cells[0];
            }
            else
            {
              this.FirstDisplayedCell = this.Rows[0].Cells[0];
            }
          }
          if(e.KeyCode == Keys.Next)
          {
            lastSelectedIndex += this.DisplayedRowCount(false);
            if (lastSelectedIndex > this.Rows.Count - 1)
            {
              lastSelectedIndex = this.Rows.Count - 1;
            }

            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (this.Rows.Count > this.DisplayedRowCount(false))
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex - this.DisplayedRowCount(false) + 1].Cells[0];
            }
            else
            {
              this.FirstDisplayedCell = this.Rows[0].Cells[0];
            }
          }
          if (e.KeyCode == Keys.Prior)
          {
            lastSelectedIndex -= this.DisplayedRowCount(false);
            if (lastSelectedIndex < 0)
            {
              lastSelectedIndex = 0;
            }

            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;
            
            connectionControl.SelectedItemsChanged(this);

            this.FirstDisplayedCell = this.Rows[lastSelectedIndex].Cells[0];
          }
        }
        else
        {
          // With no modifier, each key moves the single selected row: Up and Down by one, Home and
          // End to the ends, PageDown and PageUp by one page, clamped to the list. The view
          // scrolls only as far as needed.
          if (e.KeyCode == Keys.Up)
          {
            lastSelectedIndex--;
            if (lastSelectedIndex < 0)
            {
              lastSelectedIndex = 0;
            }

            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (lastSelectedIndex < this.FirstDisplayedCell.RowIndex)
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex].Cells[0];
            }
          }
          if (e.KeyCode == Keys.Down)
          {
            lastSelectedIndex++;
            if (lastSelectedIndex >= this.Rows.Count)
            {
              lastSelectedIndex = this.Rows.Count - 1;
            }

            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (this.FirstDisplayedCell.RowIndex + this.DisplayedRowCount(false) - 1 < lastSelectedIndex)
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex - this.DisplayedRowCount(false) + 1].Cells[0];
            }
          }
          if (e.KeyCode == Keys.Home)
          {
            lastSelectedIndex = 0;
            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[0].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            this.FirstDisplayedCell = this.Rows[0].Cells[0];
          }
          if (e.KeyCode == Keys.End)
          {
            lastSelectedIndex = this.Rows.Count - 1;
            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (this.Rows.Count > this.DisplayedRowCount(false))
            {
              this.FirstDisplayedCell = this.Rows[this.Rows.Count - this.DisplayedRowCount(false)].Cells[0];
            }
            else
            {
              this.FirstDisplayedCell = this.Rows[0].Cells[0];
            }
          }
          if (e.KeyCode == Keys.Next)
          {
            lastSelectedIndex += this.DisplayedRowCount(false);
            if (lastSelectedIndex > this.Rows.Count - 1)
            {
              lastSelectedIndex = this.Rows.Count - 1;
            }

            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            if (this.Rows.Count > this.DisplayedRowCount(false))
            {
              this.FirstDisplayedCell = this.Rows[lastSelectedIndex - this.DisplayedRowCount(false) + 1].Cells[0];
            }
            else
            {
              this.FirstDisplayedCell = this.Rows[0].Cells[0];
            }
          }
          if (e.KeyCode == Keys.Prior)
          {
            lastSelectedIndex -= this.DisplayedRowCount(false);
            if (lastSelectedIndex < 0)
            {
              lastSelectedIndex = 0;
            }

            suppressSelectionChange = true;
            ClearSelection();
            this.Rows[lastSelectedIndex].Selected = true;
            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            this.FirstDisplayedCell = this.Rows[lastSelectedIndex].Cells[0];
          }
        }

        // Returns without base so the grid does not move its current cell a second time.
        return;
      }

      // Keys other than the handled navigation keys get the grid's normal handling.
      base.OnKeyDown(e);
    }

    /// <summary>
    /// Starts a link drag once the left button is held and the pointer leaves the drag box. If the
    /// press was on one row that is not yet selected, that row is selected first, so the payload
    /// holds the pressed row and not the old selection. Otherwise the current selection is dragged
    /// as it stands.
    /// </summary>
    private void SignalViewControl_MouseMove(object sender, MouseEventArgs e)
    {
      if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
          dragBoxFromMouseDown != Rectangle.Empty)
      {
        if (!dragBoxFromMouseDown.Contains(e.X, e.Y))
        {
          if (selectedItemsDown.Count == 1 && !this.SelectedItems.Contains(selectedItemsDown[0]))
          {
            suppressSelectionChange = true;

            ClearSelection();

            foreach (ConnectableSignal csItem in selectedItemsDown)
            {
              for (int i = 0; i < listItems.Count; i++)
              {

                if ((listItems[i]).SystemName == csItem.SystemName)
                {
                  this.Rows[i].Selected = true;
                  break;
                }
              }
            }

            suppressSelectionChange = false;

            connectionControl.SelectedItemsChanged(this);

            selectedItemsDown.Clear();
          }

          // The payload records this control as Sender, so DragOver and DragDrop can refuse drops
          // back onto the view that started the drag.
          this.DoDragDrop(new SignalViewDragData(this, this.SelectedItems), DragDropEffects.Link);
        }
      }
    }

    /// <summary>
    /// Accepts only a link drop of SignalViewDragData that came from another view. It finds the
    /// target row from the screen drop point and asks the controller to connect the dragged signals
    /// to it. The last argument is true here, while DragOver passes false and uses only the
    /// returned bool.
    /// </summary>
    private void SignalViewControl_DragDrop(object sender, DragEventArgs e)
    {
      if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link && e.Data.GetDataPresent(typeof(SignalViewDragData)))
      {
        SignalViewDragData dragData = e.Data.GetData(typeof(SignalViewDragData)) as SignalViewDragData;

        if (sender != dragData.Sender)
        {
          // DragEventArgs carries screen coordinates, and HitTest needs client coordinates.
          Point clientPoint = this.PointToClient(new Point(e.X, e.Y));
          DataGridView.HitTestInfo hit = HitTest(clientPoint.X, clientPoint.Y);

          if (hit.Type == DataGridViewHitTestType.Cell)
          {
            ConnectableSignal otherSignal = listItems[hit.RowIndex];

            connectionControl.DragSignalsToConnect(dragData.List, otherSignal, !isSource, true);
          }
        }
      }
    }

    /// <summary>
    /// Sets the drag effect and auto-scrolls near the edges. In the top zone (header height plus
    /// one row) or the bottom zone (one row from the bottom), a hover that lasts more than
    /// 10,000,000 ticks (one second) scrolls one row, and keeps scrolling one row on each later
    /// DragOver. Drops are refused in those zones. Elsewhere the timer resets and the controller
    /// decides whether a link is allowed.
    /// </summary>
    private void SignalViewControl_DragOver(object sender, DragEventArgs e)
    {
      if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link && e.Data.GetDataPresent(typeof(SignalViewDragData)))
      {
        SignalViewDragData dragData = e.Data.GetData(typeof(SignalViewDragData)) as SignalViewDragData;

        if (sender != dragData.Sender)
        {
          Point clientPoint = this.PointToClient(new Point(e.X, e.Y));
          DataGridView.HitTestInfo hit = HitTest(clientPoint.X, clientPoint.Y);

          if (hit.Type == DataGridViewHitTestType.Cell)
          {
            // The top zone does not apply when the hit row is row 0, because there is nothing
            // above it.
            if (hit.RowIndex > 0 && clientPoint.Y < this.ColumnHeadersHeight + this.Rows[0].Height)
            {
              if (delayTicks == 0)
              {
                delayTicks = DateTime.Now.Ticks;
              }
              if (DateTime.Now.Ticks - delayTicks > 10000000)
              {
                this.FirstDisplayedCell = this.Rows[hit.RowIndex -1].Cells[0];
              }
              e.Effect = DragDropEffects.None;
              return;
            }
            else if (hit.RowIndex < listItems.Count - 1)
            {
              if (clientPoint.Y > this.ClientSize.Height - this.Rows[0].Height)
              {
                if (delayTicks == 0)
                {
                  delayTicks = DateTime.Now.Ticks;
                }
                if (DateTime.Now.Ticks - delayTicks > 10000000)
                {
                  this.FirstDisplayedCell = this.Rows[this.FirstDisplayedCell.RowIndex + 1].Cells[0];
                }
                e.Effect = DragDropEffects.None;
                return;
              }
            }
            delayTicks = 0;

            ConnectableSignal otherSignal = listItems[hit.RowIndex];

            // Passes false as the last argument, and only the returned bool is used, to decide
            // between the Link and None effects.
            if (connectionControl.DragSignalsToConnect(dragData.List, otherSignal, !isSource, false))
            {
              e.Effect = DragDropEffects.Link;
              return;
            }
          }
        }
      }

      e.Effect = DragDropEffects.None;
    }

    /// <summary>
    /// Fits the columns to the new width.
    /// </summary>
    private void SignalViewControl_Resize(object sender, EventArgs e)
    {
      CalculateColWidths();
    }

    /// <summary>
    /// Supplies one virtual cell. The grid column index goes through mapColumn to the columnList
    /// entry, and that entry's Name is what the controller is asked for. Rows past the end of
    /// listItems are left with no value.
    /// </summary>
    private void SignalViewControl_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
      if (listItems.Count <= e.RowIndex)
      {
        return;
      }

      if (columnList[mapColumn[e.ColumnIndex]].ContentTypes == ConnectionControlColumn.ColumnContentTypes.ColumnContentImage)
      {
        if (suspendView)
        {
          e.Value = Syritia.SignalConnection.Controls.Properties.Resources.Transparent_Icon;
        }
        else
        {
          string toolTip;
          // The tooltip the controller returns is not used.
          Image image = connectionControl.GetImage(columnList[mapColumn[e.ColumnIndex]].Name, this, listItems[e.RowIndex], out toolTip);
          e.Value = image;
        }

        // Yellow marks a safe signal: a group counts as safe only if every original signal is
        // safe, so a group with no originals counts as safe. The colour is only set while an image
        // column's value is fetched, so a layout with no visible image column never colours rows.
        bool isSafe;
        if (listItems[e.RowIndex].SignalKind == SignalKind.Group)
        {
          isSafe = true;
          foreach (IIOSignal originalSignal in listItems[e.RowIndex].OriginalSignals)
          {
            if (!originalSignal.IsSafeSignal)
            {
              isSafe = false;
              break;
            }
          }
        }
        else
        {
          isSafe = listItems[e.RowIndex].OriginalSignal.IsSafeSignal;
        }
        this.Rows[e.RowIndex].DefaultCellStyle.BackColor = isSafe ? Color.Yellow : Color.White;
      }
      else
      {
        if (suspendView)
        {
          e.Value = string.Empty;
        }
        else
        {
          e.Value = connectionControl.GetText(columnList[mapColumn[e.ColumnIndex]].Name, this, listItems[e.RowIndex]);
        }
      }
    }

    /// <summary>
    /// Runs only for selection changes that the grid makes itself or that code makes without
    /// suppression. It moves both anchors to the bottommost selected row, then notifies the
    /// controller.
    /// </summary>
    private void SignalViewControl_SelectionChanged(object sender, EventArgs e)
    {
      if (inSelectionChanged || suppressSelectionChange)
      {
        return;
      }
      inSelectionChanged = true;
      if (SelectedRowsSortedIndex.Count != 0)
      {
        lastSelectedIndex = SelectedRowsSortedIndex[this.SelectedRowsSortedIndex.Count - 1];
        shiftStartIndex = lastSelectedIndex;
      }

      connectionControl.SelectedItemsChanged(this);

      inSelectionChanged = false;
    }

    /// <summary>
    /// When the user drags a column's width, the new width becomes that column's stored preferred
    /// width and the layout is recalculated. The guards keep the programmatic changes in
    /// ChangeColumns and CalculateColWidths from coming back here and recalculating again.
    /// </summary>
    private void SignalViewControl_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
    {
      if (!suppressColWithEvent && !calculatingColumnWidths)
      {
        columnList[mapColumn[e.Column.Index]].Width = e.Column.Width;

        CalculateColWidths();
      }
    }

    /// <summary>
    /// The Apps (context-menu) key raises the same event as a right click, without changing the
    /// selection.
    /// </summary>
    private void SignalViewControl_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyValue == (int)Keys.Apps)
      {
        if (ConnectionControlClick != null)
        {
          ConnectionControlClick2EventArgs clickArgs = new ConnectionControlClick2EventArgs(false, false);
          ConnectionControlClick(this, clickArgs);
        }
      }
    }

    /// <summary>
    /// EventArgs has no position, so the current mouse position is hit-tested; the event is raised
    /// only when it is over a cell.
    /// </summary>
    private void SignalViewControl_DoubleClick(object sender, EventArgs e)
    {
      Point clientPoint = PointToClient(Control.MousePosition);
      DataGridView.HitTestInfo hit = HitTest(clientPoint.X, clientPoint.Y);
      if (hit.Type == DataGridViewHitTestType.Cell)
      {
        if (ConnectionControlClick != null)
        {
          ConnectionControlClick2EventArgs clickArgs = new ConnectionControlClick2EventArgs(true, true);
          ConnectionControlClick(this, clickArgs);
        }
      }
    }

    /// <summary>
    /// Sorts when a column header is clicked; clicks on data rows return at once. Clicking the
    /// current sort column flips the direction. A new column starts ascending and clears the other
    /// columns' sort glyphs.
    /// </summary>
    private void SignalViewControl_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0)
      {
        return;
      }

      if (sortColumn == e.ColumnIndex)
      {
        if (sortOrder == ListSortDirection.Ascending)
        {
          sortOrder = ListSortDirection.Descending;
          Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
        }
        else
        {
          sortOrder = ListSortDirection.Ascending;
          Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
        }
      }
      else
      {
        sortOrder = ListSortDirection.Ascending;
        sortColumn = e.ColumnIndex;

        foreach (DataGridViewColumn column in this.Columns)
        {
          column.HeaderCell.SortGlyphDirection = SortOrder.None;
        }
        Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
      }

      // Taken before sorting, because SelectedItems reads listItems by row index and the sort
      // reorders it.
      IList<ConnectableSignal> selItems = this.SelectedItems;

      ((List<ConnectableSignal>)listItems).Sort(new ObjectComparerSignals(connectionControl, sortOrder, Columns[sortColumn].Name, this));

      // After the sort the rows hold different items, so the selection is restored by SystemName;
      // if none is found, row 0 is selected.
      suppressSelectionChange = true;

      ClearSelection();

      foreach (ConnectableSignal csItem in selItems)
      {
        for (int i = 0; i < listItems.Count; i++)
        {
          
          if ((listItems[i]).SystemName == csItem.SystemName)
          {
            this.Rows[i].Selected = true;
            break;
          }
        }
      }
      
      if (this.SelectedRows.Count == 0 && listItems.Count != 0)
      {
        this.Rows[0].Selected = true;
      }

      suppressSelectionChange = false;

      connectionControl.SelectedItemsChanged(this);

      // Repaints so that every virtual cell is fetched again in the new order.
      this.Invalidate();
    }

    /// <summary>
    /// A right click on an unselected row makes it the only selection, and SelectionChanged
    /// notifies the controller. A right click on a selected row keeps the multi-row selection. In
    /// both cases the click event follows.
    /// </summary>
    private void SignalViewControl_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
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
            ConnectionControlClick2EventArgs clickArgs = new ConnectionControlClick2EventArgs(false, false);
            ConnectionControlClick(this, clickArgs);
          }
        }
      }

    }

    /// <summary>
    /// Rebuilds the grid columns from the controller's column list: an image column or a text
    /// column for each visible entry, in columnList order. Width events are suppressed for the
    /// whole rebuild.
    /// </summary>
    public void ChangeColumns()
    {
      suppressColWithEvent = true;

      // Runs before Columns.Clear, so ResetMapColumns can still check the old sort column's name.
      ResetMapColumns();

      this.SuspendLayout();
      this.Columns.Clear();
      foreach (int colNumber in mapColumn)
      {
        DataGridViewColumn column;

        if (columnList[colNumber].ContentTypes == ConnectionControlColumn.ColumnContentTypes.ColumnContentImage)
        {
          column = new DataGridViewImageColumn();
        }
        else
        {
          column = new DataGridViewTextBoxColumn();
        }

        using (column)
        {
          column.HeaderText = columnList[colNumber].HeaderText;
          column.Name = columnList[colNumber].Name;
          // Programmatic sort mode: the grid draws the glyph but does not sort; CellClick does the
          // sorting.
          column.SortMode = DataGridViewColumnSortMode.Programmatic;

          switch (columnList[colNumber].HorizontalAlignment)
          {
            case ConnectionControlColumn.Alignment.AlignmentCenter:
              {
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                break;
              }
            case ConnectionControlColumn.Alignment.AlignmentRight:
              {
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                break;
              }
            default:
              {
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                break;
              }
          }
          
          this.Columns.Add(column);
        }
      }

      // The columns that CalculateColWidths gives a fixed width or the leftover space cannot be
      // resized by the user. A source view needs at least two visible columns and a target view at
      // least one.
      if (isSource)
      {
        Columns[mapColumn.Count - 2].Resizable = DataGridViewTriState.False;
        Columns[mapColumn.Count - 1].Resizable = DataGridViewTriState.False;
      }
      else
      {
        Columns[0].Resizable = DataGridViewTriState.False;
      }

        foreach (DataGridViewColumn column in this.Columns)
      {
        column.HeaderCell.SortGlyphDirection = SortOrder.None;
      }
      // Shows the kept sort column and direction again if that column still exists.
      if (this.Columns.Count > sortColumn)
      {
        this.Columns[sortColumn].HeaderCell.SortGlyphDirection = ((sortOrder == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending);
      }

      CalculateColWidths();

      this.ResumeLayout();

      suppressColWithEvent = false;
    }

    /// <summary>
    /// Reloads the column list and rebuilds mapColumn from the visible entries. The sort column is
    /// reset to the controller's default when there are no grid columns yet, when the index is past
    /// the visible columns, or when the old sort column's name is no longer visible. If the default
    /// is not visible, sortColumn is left unchanged.
    /// </summary>
    private void ResetMapColumns()
    {
      columnList = new List<ConnectionControlColumn>(connectionControl.GetColumns(this));
      
      mapColumn = new List<int>(0);
      for (int i = 0; i < columnList.Count; i++)
      {
        if (columnList[i].Visible)
        {
          mapColumn.Add(i);
        }
      }

      if (Columns.Count <= 0 || sortColumn > mapColumn.Count - 1 || !IsColumnAvailable(Columns[sortColumn].Name))
      {
        string columnName = connectionControl.GetDefaultColumn(this);
        for (int i = 0; i < mapColumn.Count; i++)
        {
          if (columnList[mapColumn[i]].Name == columnName)
          {
            sortColumn = i;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Reloads the rows from the controller and keeps the selection by SystemName, falling back to
    /// row 0. It also tries to keep the scroll position. Sorting reads Columns[sortColumn], so
    /// ChangeColumns must have run before the list first gets items.
    /// </summary>
    private void connectionControl_ItemsChanged(object sender, EventArgs e)
    {
      IList<ConnectableSignal> selItems = this.SelectedItems;

      int firstDCIndex = this.FirstDisplayedCell == null ? 0 : this.FirstDisplayedCell.RowIndex;

      this.SuspendLayout();
      listItems = new List<ConnectableSignal>(connectionControl.GetItems(this));

      // The old top row is clamped to the new list. Example: the view showed from row 40 and the
      // new list has 25 items, so it becomes 24.
      firstDCIndex = Math.Min(firstDCIndex, listItems.Count > 0 ? listItems.Count - 1 : 0);

      ClearSelection();
      // Setting RowCount to 0 first makes the grid drop every cached row before it gets the new
      // count.
      this.RowCount = 0;
      this.RowCount = listItems.Count;

      if (listItems.Count > 0)
      {
        ((List<ConnectableSignal>)listItems).Sort(new ObjectComparerSignals(connectionControl, sortOrder, Columns[sortColumn].Name, this));
      }

      suppressSelectionChange = true;

      ClearSelection();

      foreach (ConnectableSignal csItem in selItems)
      {
        for (int i = 0; i < listItems.Count; i++)
        {
          
          if ((listItems[i]).SystemName == csItem.SystemName)
          {
            this.Rows[i].Selected = true;
            break;
          }
        }
      }

      if (this.SelectedRows.Count == 0 && listItems.Count != 0)
      {
        this.Rows[0].Selected = true;
      }

      suppressSelectionChange = false;

      connectionControl.SelectedItemsChanged(this);

      // The old top row comes back first; then, if the topmost selected row is off screen, that
      // row is scrolled to the top.
      if (SelectedRows.Count != 0)
      {
        int index = SelectedRowsSortedIndex[0];

        FirstDisplayedCell = Rows[firstDCIndex].Cells[0];

        if (index < FirstDisplayedCell.RowIndex || index >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
        {
          FirstDisplayedCell = Rows[index].Cells[0];
        }
      }

      this.Invalidate();
      this.ResumeLayout();

      CalculateColWidths();
    }

    /// <summary>
    /// If the view is sorted by the column named IOType, it does a full reload, which also sorts
    /// again. For any other sort column it only repaints, and the cells are fetched again.
    /// </summary>
    private void connectionControl_ItemsUpdate(object sender, EventArgs e)
    {
      if (Columns[sortColumn].Name == "IOType")
      {
        connectionControl_ItemsChanged(this, e);
      }
      else
      {
        this.Invalidate();
      }
    }

    /// <summary>
    /// Searches forward, without wrapping, for a visible text column whose value contains the text,
    /// case-insensitively. The search starts after the topmost selected row, or at row 0. Example:
    /// rows 3 through 7 selected with fromCurrent gives a search from row 4. The match becomes the
    /// only selection, is scrolled to the top if off screen, and true is returned.
    /// </summary>
    public bool FindNextText(string text, bool fromCurrent)
    {
      if (string.IsNullOrEmpty(text))
      {
        throw new ArgumentException("Text can not be null or empty!", "text");
      }

      int index = -1;
      if (fromCurrent && SelectedRows.Count != 0)
      {
        index = SelectedRowsSortedIndex[0];
      }

      for (int i = index + 1; i < RowCount; i++)
      {
        foreach (int j in mapColumn)
        {
          if (columnList[j].ContentTypes == ConnectionControlColumn.ColumnContentTypes.ColumnContentText)
          {
            if (connectionControl.GetText(columnList[j].Name,
              this, listItems[i]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
            {
              ClearSelection();

              Rows[i].Selected = true;

              if (i < FirstDisplayedCell.RowIndex || i >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
              {
                FirstDisplayedCell = Rows[i].Cells[0];
              }
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Searches backward, without wrapping, from the row above the topmost selected row, or from
    /// the last row. A match off screen is scrolled to the bottom: i = 5 with 20 rows shown gives a
    /// first row of -14, clamped to 0.
    /// </summary>
    public bool FindPreviousText(string text, bool fromCurrent)
    {
      if (string.IsNullOrEmpty(text))
      {
        throw new ArgumentException("Text can not be null or empty!", "text");
      }

      int index = RowCount;
      if (fromCurrent && SelectedRows.Count != 0)
      {
        index = SelectedRowsSortedIndex[0];
      }

      for (int i = index - 1; i >= 0; i--)
      {
        foreach (int j in mapColumn)
        {
          if (columnList[j].ContentTypes == ConnectionControlColumn.ColumnContentTypes.ColumnContentText)
          {
            if (connectionControl.GetText(columnList[j].Name,
              this, listItems[i]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
            {
              ClearSelection();

              Rows[i].Selected = true;

              if (i < FirstDisplayedCell.RowIndex || i >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
              {
                int row = i - DisplayedRowCount(false) + 1;
                if (row < 0)
                {
                  row = 0;
                }
                FirstDisplayedCell = Rows[row].Cells[0];
              }
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Selects the first row whose DisplayName equals each listed signal's, and copies those rows
    /// into selectedItemsDown. Until currentItem's row is found, each match moves both anchors to
    /// itself; after that they stay on currentItem's row. The view then scrolls to currentItem's
    /// row, or to the topmost selected row if that row is 0 or not found.
    /// </summary>
    public void SelectSignals(IList<ConnectableSignal> list, ConnectableSignal currentItem)
    {
      if (list == null)
      {
        throw new ArgumentNullException("list");
      }

      this.SuspendLayout();

      suppressSelectionChange = true;

      ClearSelection();

      selectedItemsDown.Clear();

      int curDisIndex = -1;

      foreach (ConnectableSignal signal in list)
      {
        int index = 0;
        foreach (ConnectableSignal cSignal in listItems)
        {
          if (cSignal.DisplayName.Equals(signal.DisplayName))
          {
            Rows[index].Selected = true;
            selectedItemsDown.Add(cSignal);
            if(curDisIndex == -1)
            {
              lastSelectedIndex = index;
              shiftStartIndex = lastSelectedIndex;
            }
            if (currentItem != null && signal.DisplayName == currentItem.DisplayName)
            {
              curDisIndex = index;
              lastSelectedIndex = curDisIndex;
              shiftStartIndex = lastSelectedIndex;
            }
            break;
          }
          index++;
        }
      }
      suppressSelectionChange = false;

      connectionControl.SelectedItemsChanged(this);

      if (curDisIndex > 0 && this.SelectedRows.Contains(Rows[curDisIndex]))
      {
        if (curDisIndex < FirstDisplayedCell.RowIndex || curDisIndex >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
        {
          FirstDisplayedCell = Rows[curDisIndex].Cells[0];
        }
      }
      else if (SelectedRows.Count > 0)
      {
        int index = SelectedRowsSortedIndex[0];
        
        if (index < FirstDisplayedCell.RowIndex || index >= FirstDisplayedCell.RowIndex + DisplayedRowCount(false))
        {
          FirstDisplayedCell = Rows[index].Cells[0];
        }
      }
      this.ResumeLayout(true);
    }

    /// <summary>
    /// Attaches the view to its controller and subscribes to its events. isSource picks the column
    /// layout and the flag passed when dragging.
    /// </summary>
    public void InitializeControl(IConnectionControl connectionController, bool isSource)
    {
      if (connectionController == null)
      {
        throw new ArgumentNullException("connectionController");
      }

      connectionControl = connectionController;
      this.isSource = isSource;

      connectionControl.ItemsChanged += new EventHandler(connectionControl_ItemsChanged);
      connectionControl.ItemsUpdate +=new EventHandler(connectionControl_ItemsUpdate);

      // mapColumn is empty until ChangeColumns runs, so before that this loop finds nothing;
      // ResetMapColumns picks the default sort column then.
      if (!isSource)
      {
        // initial sorting
        string columnName = connectionControl.GetDefaultColumn(this);
        for (int i = 0; i < mapColumn.Count; i++)
        {
          if (columnList[mapColumn[i]].Name == columnName)
          {
            sortColumn = i;
            break;
          }
        }
      }

      foreach (DataGridViewColumn column in this.Columns)
      {
        column.HeaderCell.SortGlyphDirection = SortOrder.None;
      }
      if (this.Columns.Count > sortColumn)
      {
        this.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
      }
    }

    /// <summary>
    /// A new list of the selected items each time, in ascending row order; changing it does not
    /// change the grid.
    /// </summary>
    public IList<ConnectableSignal> SelectedItems
    {
      get
      {
        IList<ConnectableSignal> list = new List<ConnectableSignal>(0);
        foreach (int i in SelectedRowsSortedIndex)
        {
          list.Add(listItems[i]);
        }
        return list;
      }
    }

    /// <summary>
    /// Returns the item after the first item with the given DisplayName. It searches from the
    /// cached row to the end, then from row 0 up to the cache, and throws if the name is not found.
    /// A match on the last row returns that same item. Example: [A, B, C] with cache 0: B gives C
    /// and a cache of 2; C then gives C again.
    /// </summary>
    public ConnectableSignal GetNextSignal(ConnectableSignal signal)
    {
      if (signal == null)
      {
        throw new ArgumentNullException("signal");
      }
      for (int i = chacheSignalIndex; i < listItems.Count; i++)
      {
        if (listItems[i].DisplayName == signal.DisplayName)
        {
          if (i < listItems.Count - 1)
          {
            i++;
          }
          chacheSignalIndex = i;
          return listItems[i];
        }
      }

      for (int i = 0; i < chacheSignalIndex; i++)
      {
        if (listItems[i].DisplayName == signal.DisplayName)
        {
          if (i < listItems.Count - 1)
          {
            i++;
          }
          chacheSignalIndex = i;
          return listItems[i];
        }
      }
      throw new ArgumentException("Signal not found!", "signal");
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Shares DisplayRectangle.Width out among the columns using their stored widths. In a source
    /// view the last column gets its stored width. Each earlier column gets the smaller of its
    /// stored width and the space left, or 0, except the second-to-last, which gets all the space
    /// left if that is positive. Example: width 500 and stored widths [100, 150, 200, 50] give
    /// [100, 150, 200, 50]; width 600 gives 300 to the third column.
    /// </summary>
    private void CalculateColWidths()
    {
      if (Columns.Count == 0)
      {
        return;
      }

      int lastEntry = mapColumn.Count - 1;

      if (isSource)
      {
        for (int i = 0; i <= lastEntry; i++)
        {
          int width = 0;
          if (i == lastEntry)
          {
            width = columnList[mapColumn[i]].Width;
          }
          else
          {
            width = this.DisplayRectangle.Width - columnList[mapColumn[lastEntry]].Width;
            for (int j = 0; j < i; j++)
            {
              width -= columnList[mapColumn[j]].Width;
            }
            if (i != (lastEntry - 1) || width <= 0)
            {
              if (width > 0)
              {
                width = Math.Min(width, columnList[mapColumn[i]].Width);
              }
              else
              {
                width = 0;
              }
            }
          }
          calculatingColumnWidths = true;
          this.Columns[i].Width = width;
          calculatingColumnWidths = false;
        }
      }
      else
      {
        // In a target view the first column gets its stored width. Each later column is capped by
        // its stored width, and the last one gets all the space left. Example: width 400 and
        // stored widths [80, 120, 100] give [80, 120, 200].
        for (int i = 0; i <= lastEntry; i++)
        {
          int width = 0;
          if (i == 0)
          {
            width = columnList[mapColumn[i]].Width;
          }
          else
          {
            width = this.DisplayRectangle.Width;
            for (int j = 0; j < i; j++)
            {
              width -= columnList[mapColumn[j]].Width;
            }
            if (i != (lastEntry) || width <= 0)
            {
              if (width > 0)
              {
                width = Math.Min(width, columnList[mapColumn[i]].Width);
              }
              else
              {
                width = 0;
              }
            }
          }
          calculatingColumnWidths = true;
          this.Columns[i].Width = width;
          calculatingColumnWidths = false;
        }
      }
    }

    /// <summary>
    /// True if any visible column has exactly this name; string.Equals is ordinal and
    /// case-sensitive.
    /// </summary>
    private bool IsColumnAvailable(string columnName)
    {
      bool contained = false;
      foreach (int col in mapColumn)
      {
        if (columnList[col].Name.Equals(columnName))
        {
          contained = true;
          break;
        }
      }
      return contained;
    }

    /// <summary>
    /// SelectedRows is not in row order, so the indexes are sorted ascending. Callers take [0] as
    /// the topmost selected row and the last entry as the bottommost.
    /// </summary>
    private IList<int> SelectedRowsSortedIndex
    {
      get
      {
        List<int> sIndex = new List<int>();
        foreach (DataGridViewRow row in SelectedRows)
        {
          sIndex.Add(row.Index);
        }
        sIndex.Sort();
        return sIndex;
      }
    }

    /// <summary>
    /// Only sets the flag; cells show blanks, and the controller is not asked for values, the next
    /// time they are painted.
    /// </summary>
    public void SuspendView()
    {
      suspendView = true;
    }

    /// <summary>
    /// Repaints so the cells fetch real values from the controller again.
    /// </summary>
    public void ResumeView()
    {
      suspendView = false;
      this.Invalidate();
    }
    #endregion
  }
}
