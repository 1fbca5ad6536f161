/*
 * Draws a fieldbus adapter's input and output signals as vertical bit bars and lets the user
 * reshape them with the mouse. In each half, the fixed process channel proxies are painted left of
 * centre and the editable working list right of it. Each paint rebuilds the edit areas that mouse
 * handling hit-tests against. A drag starts in OnMouseDown, is updated by each OnMouseMove and
 * ends in OnMouseUp or Cancel. Both move and release act on the first of createSignal,
 * resizeSignalPair and originalSignalToChangeSwapSize that is set. Positions are kept in
 * scroll-independent content coordinates: mouse points get the offset field added, and the drawing
 * helpers apply it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.SignalConnection;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
using Extensions = BelneVel.SignalConnection.KrcIoAdapter.AAdapter.Extensions;
using IConnection = Syritia.SignalConnection.IConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  /// <summary>
  ///   Control to edit the IO signals of SYRITIA Fieldbus adapters.
  /// </summary>
  internal sealed class SignalEditorControl : UserControl
  {
    /// <summary>
    /// Vertical pixel position where the first bit row of each column starts; the direction title
    /// sits above it, and SetScrollbar counts it into the scroll range.
    /// </summary>
    private const int YStart = 48;

    /// <summary>
    /// Hit regions in content coordinates, in the order they were painted; GetEditArea searches
    /// them front to back.
    /// </summary>
    private readonly List<EditArea> editAreas = new List<EditArea>();
    private readonly VScrollBar vScrollbar;
    private readonly ICommonResourceService2 commonResourceService;
    /// <summary>
    /// Names of both ends of every connection, with slashes and backslashes removed;
    /// IsSignalConnected looks signals up here. It is filled once in the constructor, so
    /// connections made later are not seen by this control.
    /// </summary>
    private readonly List<string> connectionCache;
    /// <summary>
    /// Sorted copy of the signal list passed in; Init starts the working list from it.
    /// </summary>
    private readonly ReadOnlyCollection<IFdtSignal> originalAllSignals;
    /// <summary>
    /// Process channel proxies sorted by bit offset; they set the scroll height, supply the proxy
    /// for every new user-defined signal and are painted as the fixed reference column.
    /// </summary>
    private readonly ReadOnlyCollection<ILandaliaProcessChannelProxy> originalDtmSignals;
    private readonly ToolTip toolTip;

    /// <summary>
    /// The working list that edits change in place; create drags may swap in a fresh copy of their
    /// snapshot instead.
    /// </summary>
    private List<IFdtSignal> allSignals;
    /// <summary>
    /// Pixel height of one bit row; every layout position and every conversion of a drag distance
    /// into bits divides by or multiplies with it.
    /// </summary>
    private int bitSize = 16;
    /// <summary>
    /// State of a create drag in progress; its AllSignals holds the list from drag start, so each
    /// move and Cancel can start over from it.
    /// </summary>
    private CreateSignal createSignal;
    /// <summary>
    /// Set once a paint manages to take focus; until then painting keeps asking for focus, because
    /// GetEditArea answers nothing while unfocused.
    /// </summary>
    private bool hadFocus;

    /// <summary>
    /// Edit area grabbed by a swap-size drag; its Context is the signal as it was at drag start,
    /// used by ChangeSwapSize as the base and by Cancel to restore it.
    /// </summary>
    private EditArea originalSignalToChangeSwapSize;
    /// <summary>
    /// Rename in progress; null when no rename is pending, which makes the text box handlers return
    /// at once.
    /// </summary>
    private RenameSignal renameSignal;
    /// <summary>
    /// The two neighbouring signals whose shared boundary is being dragged.
    /// </summary>
    private ResizeSignalPair resizeSignalPair;
    private bool showInputs;
    private bool showOutputs;
    /// <summary>
    /// Content-space point where the current drag began; every drag delta is measured from its Y.
    /// </summary>
    private Point startDrag;
    /// <summary>
    /// Scroll offset added to mouse points and applied by the drawing helpers; only Y is ever set,
    /// from the scrollbar value.
    /// </summary>
    private Point offset;
    /// <summary>
    /// Taken only by Create; no other method in this control locks on it.
    /// </summary>
    private readonly object lockObject = new object();

    /// <summary>
    /// Sorted copies of both lists are made before Init, because Init builds the working list and
    /// the scroll range from them; the connection cache is filled last.
    /// </summary>
    public SignalEditorControl(VScrollBar vScrollbar, ICommonResourceService2 commonResourceService, ISignalConnectionService signalConnectionService,
                               IEnumerable<IFdtSignal> allSignals, IEnumerable<ILandaliaProcessChannelProxy> dtmSignals)
    {
      this.vScrollbar = vScrollbar;
      this.commonResourceService = commonResourceService;
      // Double buffering is done by hand in OnPaint through TryAllocateMemoryForDoubleBuffering,
      // so the control's own buffering is switched off.
      DoubleBuffered = false;
      Visible = true;
      BackColor = SystemColors.Window;
      toolTip = new ToolTip();

      // Both lists are sorted copies, so the callers' collections keep their own order.
      originalAllSignals = CreateReadOnlySignalList(allSignals);
      originalDtmSignals = CreateReadOnlySignalList(dtmSignals);

      Init();
      connectionCache = CacheConnectedSignals(signalConnectionService);
    }

    /// <summary>
    /// Assigning a new list repaints, but changes made to the returned list in place show only once
    /// something else invalidates.
    /// </summary>
    public List<IFdtSignal> AllSignals
    {
      get
      {
        return allSignals;
      }
      set
      {
        allSignals = value;
        Invalidate();
      }
    }

    public ReadOnlyCollection<ILandaliaProcessChannelProxy> DtmSignals
    {
      get
      {
        return originalDtmSignals;
      }
    }

    /// <summary>
    /// Rebuilt on every read from the user-defined entries of AllSignals after
    /// GetNotRedundantUserDefinedSignals filters them; StartCreate hands it to CreateSignal.
    /// </summary>
    public ReadOnlyCollection<IUserDefinedFdtSignal> UserDefinedSignals
    {
      get
      {
        return new ReadOnlyCollection<IUserDefinedFdtSignal>(AllSignals.OfType<IUserDefinedFdtSignal>().GetNotRedundantUserDefinedSignals().ToList());
      }
    }

    /// <summary>
    /// Escape aborts whatever drag is running and restores the state from before it.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);

      if (e.KeyChar == (char)Keys.Escape)
      {
        Cancel();
      }
    }

    /// <summary>
    /// Repaints on focus loss; while unfocused GetEditArea returns null, so no area reacts and the
    /// cursor stays default.
    /// </summary>
    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      Invalidate();
    }

    /// <summary>
    /// Scrolls by the wheel delta in pixels, clamped to the scrollbar range; a positive delta
    /// (wheel turned away from the user) lowers the value. Example: value 50, delta 120, minimum 0
    /// sets 0 instead of -70. Setting Value raises ValueChanged, whose handler moves the offset and
    /// repaints.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      if (vScrollbar.Value - e.Delta < vScrollbar.Minimum)
      {
        vScrollbar.Value = vScrollbar.Minimum;
      }
      else if (vScrollbar.Value - e.Delta > vScrollbar.Maximum)
      {
        vScrollbar.Value = vScrollbar.Maximum;
      }
      else
      {
        vScrollbar.Value -= e.Delta;
      }
      // Drops any open rename text box, because it was placed using the old scroll offset.
      Controls.Clear();
    }

    /// <summary>
    /// Left empty and without calling the base method, so the MouseClick event is not raised;
    /// clicks are handled in OnMouseDown and OnMouseUp.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button == MouseButtons.Left)
      {
        // The mouse point is moved into content coordinates by adding the scroll offset, matching
        // the rectangles stored in editAreas.
        EditArea area = GetEditArea(e.Location.AddPoint(offset).GetUnsignedPoint());
        if (area != null)
        {
          // Areas that allow creating start a create drag; areas that move up and down start a
          // resize or swap-size drag, chosen in StartResize by the area kind.
          if (area.CanCreate)
          {
            StartCreate(area, e.Location.AddPoint(offset).GetUnsignedPoint());
          }
          else if (area.CanMoveUpDown)
          {
            StartResize(area, e.Location.AddPoint(offset).GetUnsignedPoint());
          }
        }
      }

     
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // With no button held the mouse only updates cursor and tooltip; otherwise the first pending
      // drag gets the new point. A create drag follows any button, the other two only the left
      // one.
      if (e.Button == MouseButtons.None)
      {
        SetCursorAndToolTip(e.Location.AddPoint(offset).GetUnsignedPoint());
      }
      else if (createSignal != null)
      {
        Create(e.Location.AddPoint(offset).GetUnsignedPoint());
      }
      else if (resizeSignalPair != null && e.Button == MouseButtons.Left)
      {
        ResizeSignal(e.Location.AddPoint(offset).GetUnsignedPoint());
      }
      else if (originalSignalToChangeSwapSize != null && e.Button == MouseButtons.Left)
      {
        ChangeSwapSize(e.Location.AddPoint(offset).GetUnsignedPoint());
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      // Any open rename text box is removed before hit testing.
      Controls.Clear();

      EditArea area = GetEditArea(e.Location.AddPoint(offset).GetUnsignedPoint());
      // A left release on a text area starts a rename, and on a kind glyph steps the signal kind.
      if (e.Button == MouseButtons.Left && area != null)
      {
        if (area.CanEditText)
        {
          StartEdit(area);
        }
        else if (area.CanCycleThrough)
        {
          Cycle(area);
        }
      }

      // Middle button aborts the current drag; Cancel clears the drag state first, so none of the
      // completion steps below runs for it.
      if (e.Button == MouseButtons.Middle)
      {
        Cancel();
      }

      // A right click on a signal wider than one bit offers to split it, or every signal, into
      // one-bit signals.
      if (e.Button == MouseButtons.Right && area != null)
      {
        IFdtSignal signalToSplit = area.Context;
        if (signalToSplit != null)
        {
          int bitWidth = Common.ConnectionHelper.GetBitWidth(signalToSplit);
          if (bitWidth > 1)
          {
            // Menu texts come from the resource service; each handler captures the clicked signal.
            MenuItem splitSignalItem = new MenuItem(commonResourceService.GetString("KrcIoAdapter.SplitSignal.MenuItem"));
            MenuItem splitAllSignalsItem = new MenuItem(commonResourceService.GetString("KrcIoAdapter.SplitAllSignals.MenuItem"));
            splitSignalItem.Click += (sender, e1) => SplitSingleSignal(signalToSplit);
            splitAllSignalsItem.Click += (sender, e1) => SplitAllSignals();
            ContextMenu menu = new ContextMenu(new[]
                                                 {
                                                   splitSignalItem,
                                                   splitAllSignalsItem
                                                 });
            menu.Show(this, e.Location.AddPoint(offset));
          }
        }
      }

      // Ends the pending drag at the release point; each Complete method applies the final
      // position, moves startDrag there and clears its drag state.
      if (createSignal != null)
      {
        CompleteCreate(e.Location.AddPoint(offset).GetUnsignedPoint());
      }
      else if (resizeSignalPair != null)
      {
        CompleteResize(e.Location.AddPoint(offset).GetUnsignedPoint());
      }
      else if (originalSignalToChangeSwapSize != null)
      {
        CompleteChangeSwapSize(e.Location.AddPoint(offset).GetUnsignedPoint());
      }

      if (e.Button == MouseButtons.None)
      {
        SetCursorAndToolTip(e.Location.AddPoint(offset).GetUnsignedPoint());
      }

      Invalidate();
    }

    /// <summary>
    /// Each paint clears and refills editAreas while drawing and sets the scroll page to the
    /// visible height, so hit tests and paging follow the current layout and size.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      // Calculate visible rows:
      vScrollbar.LargeChange = ClientRectangle.Height;
      editAreas.Clear();

      // Half screen width for one IO-Area:
      int halfScreenWidth = showInputs && showOutputs ? Width / 2 : Width;
      // Drawing goes to an off-screen buffer when one can be allocated and is copied to the screen
      // at the end; otherwise it goes straight to the paint graphics.
      using (BufferedGraphics memoryGraphics = TryAllocateMemoryForDoubleBuffering())
      {
        Graphics graphics = memoryGraphics != null ? memoryGraphics.Graphics : e.Graphics;

        using (var pens = new SignalPens())
        {
          // If inputs shall be shown, paint in left half:
          if (showInputs)
          {
            PaintSignals(graphics, IOType.Input, 0, halfScreenWidth, pens);
          }

          // If outputs should be shown, paint in right half:
          if (showOutputs)
          {
            // Outputs start at the middle when inputs are also shown, or take the whole width when
            // they are alone.
            PaintSignals(graphics, IOType.Output, showInputs ? halfScreenWidth : 0, halfScreenWidth, pens);
          }

          if (memoryGraphics != null)
          {
            memoryGraphics.Render(e.Graphics);
          }
        }
      }
      // Takes focus on paint until a call succeeds, because GetEditArea answers nothing while the
      // control lacks focus.
      if (!hadFocus)
      {
        hadFocus = Focus();
      }
    }

    /// <summary>
    /// Counts the bit rows a column needs: the bit widths of all signals of one direction plus one
    /// spacer row wherever the next signal does not start where the previous one ends. It relies on
    /// the input being sorted by bit offset. Example: signals at bit 0 (8 wide), 8 (8 wide) and 24
    /// (1 wide) give 8 + 8 + 1 plus 1 spacer = 18 rows.
    /// </summary>
    private static int CalculateUiSignalHeight(IEnumerable<ILandaliaProcessChannelProxy> signals, IOType ioType)
    {
      ILandaliaProcessChannelProxy[] allSignals = signals.Where(x => x.IOType == ioType).ToArray();
      int roughSignalLength = 0;
      int signalCount = allSignals.Count();
      for (int i = 0; i < signalCount; i++)
      {
        ILandaliaProcessChannelProxy signal = allSignals[i];
        int bitLength = Common.ConnectionHelper.GetBitWidth(signal);
        roughSignalLength += bitLength;
        if (i < signalCount - 1)
        {
          ILandaliaProcessChannelProxy nextSignal = allSignals[i + 1];
          if (signal.Address.TotalBitOffset + bitLength != nextSignal.Address.TotalBitOffset)
          {
            ++roughSignalLength;
          }
        }
      }
      return roughSignalLength;
    }

    /// <summary>
    /// Suffix holding the bit number inside its byte, taken from the low three bits; bit offset 13
    /// gives "_5".
    /// </summary>
    private static string CreateAddressSuffix(long address)
    {
      var sb = new StringBuilder();
      sb.Append('_');
      sb.Append(address & 7);
      return sb.ToString();
    }

    /// <summary>
    /// Names longer than maxLength keep their first maxLength characters followed by three dots; a
    /// 50-character name with maxLength 42 becomes 45 characters long.
    /// </summary>
    private static string CutString(string displayName, int maxLength)
    {
      if (displayName == null)
      {
        throw new ArgumentNullException("displayName");
      }
      if (displayName.Length > maxLength)
      {
        displayName = string.Format("{0}...", displayName.Substring(0, maxLength));
      }
      return displayName;
    }


    /// <summary>
    /// True when each signal starts exactly where the one before it ends, in list order; empty and
    /// single-item lists count as gap-free. Example: bits 0..7 then 8..11 pass, bits 0..7 then
    /// 9..11 fail.
    /// </summary>
    private static bool IsGapFree(IList<IFdtSignal> signals)
    {
      if (signals.Count < 2)
      {
        return true;
      }

      long orphaned = signals[0].Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(signals[0]);
      for (int i = 1; i < signals.Count; i++)
      {
        if (orphaned != signals[i].Address.TotalBitOffset)
        {
          return false;
        }
        orphaned = signals[i].Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(signals[i]);
      }
      return true;
    }

    /// <summary>
    /// Double Buffering is trouble for some users, therefor we try to allocate memory for it. Otherwise no double buffering at all. 
    /// </summary>
    /// <returns></returns>
    private BufferedGraphics TryAllocateMemoryForDoubleBuffering()
    {
      // The buffer covers the whole control and is cleared to white; a Win32Exception during
      // allocation or fill yields null, and OnPaint then draws without it. The caller owns the
      // returned buffer and disposes it.
      BufferedGraphics memoryGraphics;
      BufferedGraphicsContext bufferedGraphicsContext = BufferedGraphicsManager.Current;
      using (Graphics graphics = CreateGraphics())
      {
        try
        {
          memoryGraphics = bufferedGraphicsContext.Allocate(graphics, new Rectangle(0, 0, Width, Height));

          // Whole Background in white:
          memoryGraphics.Graphics.FillRectangle(Brushes.White, ClientRectangle);
        }
        catch (Win32Exception)
        {
          memoryGraphics = null;
        }
      }

      return memoryGraphics;
    }

    /// <summary>
    /// Detects signals that are involved in connections.
    /// </summary>
    /// <param name="signalConnectionService">The signal connection service</param>
    private List<string> CacheConnectedSignals(ISignalConnectionService signalConnectionService)
    {
      // Both ends of each connection are stored with every slash and backslash removed, the same
      // change IsSignalConnected applies to full names; duplicates are skipped.
      List<string> list = new List<string>();

      try
      {
        IEnumerable<IConnection> connections = signalConnectionService.Connections.AllConnections;
        // Populate the cache to lookup connected signals
        foreach (var con in connections)
        {
          string toConnection = con.To.SignalSystemName.Replace("/", string.Empty);
          toConnection = toConnection.Replace(@"\", string.Empty);
          if (!list.Contains(toConnection))
          {
            list.Add(toConnection);
          }
          string fromConnection = con.From.SignalSystemName.Replace("/", string.Empty);
          fromConnection = fromConnection.Replace(@"\", string.Empty);
          if (!list.Contains(fromConnection))
          {
            list.Add(fromConnection);
          }
        }
        return list;
      }
      catch (Exception e)
      {
        // Any failure while reading connections leaves the cache empty, so every signal then
        // counts as unconnected.
        DebugLogger.WriteError(e, "Connected signals in Signaleditor could not be detected");
        return new List<string>();
      }
    }

    /// <summary>
    /// Restores the pre-drag state of whichever drag is active. A create drag goes back to its
    /// snapshot list, a resize is rerun at its start point, giving delta zero, and completed, and a
    /// swap-size drag puts the original signal back at its bit position. Without a drag it only
    /// resets startDrag and refreshes the cursor.
    /// </summary>
    private void Cancel()
    {
      Point location = PointToClient(MousePosition);
      if (createSignal != null)
      {
        allSignals = new List<IFdtSignal>(createSignal.AllSignals);
        createSignal = null;
      }
      else if (resizeSignalPair != null)
      {
        CompleteResize(startDrag);
      }
      else if (originalSignalToChangeSwapSize != null)
      {
        IFdtSignal originalSignal = originalSignalToChangeSwapSize.Context;
        AllSignals.Replace(GetSignalAtBitPosition(originalSignal.Address.TotalBitOffset, originalSignal.IOType), originalSignal);
        originalSignalToChangeSwapSize = null;
      }
      Reset(location);
      Invalidate();
      SetCursorAndToolTip(location);
    }

    /// <summary>
    /// Turns the vertical drag distance into whole bytes: pixels are doubled, shifted right by 3,
    /// divided by bitSize, then rounded half up by adding 1 and halving. With bitSize 16, a
    /// 128-pixel drag gives ((256 &gt;&gt; 3) / 16 + 1) &gt;&gt; 1 = 1 byte; 64 pixels also give 1
    /// and 63 pixels give 0. The result is added to the swap size from drag start and snapped; the
    /// new value is kept only when it ends on a signal end and covers no other swapped signal's
    /// start.
    /// </summary>
    private void ChangeSwapSize(Point location)
    {
      // (float-value-conversion a la c-language, round-commercial, bit->byte)
      int deltaBytes = (((((location.Y - startDrag.Y) << 1) >> 3) / bitSize + 1) >> 1);

      int signalSwappedBytes = originalSignalToChangeSwapSize.Context.SwappedBytes;
      int newSwappedBytes = signalSwappedBytes + deltaBytes;
      // Snaps upward to an allowed size: 1 or less becomes 0, 2 stays, 3 and 4 become 4, and
      // anything above 4 becomes 8.
      if (newSwappedBytes <= 1)
      {
        newSwappedBytes = 0;
      }
      else if (newSwappedBytes > 1 && newSwappedBytes <= 2)
      {
        newSwappedBytes = 2;
      }
      else if (newSwappedBytes > 2 && newSwappedBytes <= 4)
      {
        newSwappedBytes = 4;
      }
      else if (newSwappedBytes > 4)
      {
        newSwappedBytes = 8;
      }

      IFdtSignal changedSignal = originalSignalToChangeSwapSize.Context;

      long newBytesEnd = changedSignal.Address.TotalBitOffset + (newSwappedBytes << 3);

      bool swappedSignalEnd = false;
      bool enlargedOverothersSwap = false;

      // Over signals of the same direction: swappedSignalEnd when some signal ends exactly at the
      // new swap end, enlargedOverothersSwap when another swapped signal starts strictly inside
      // the new range.
      foreach (IFdtSignal fdtSignal in AllSignals)
      {
        if (fdtSignal.IOType == changedSignal.IOType)
        {
          swappedSignalEnd |= (fdtSignal.Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(fdtSignal) == newBytesEnd);
          enlargedOverothersSwap |= (fdtSignal.SwappedBytes != 0 && fdtSignal.Address.TotalBitOffset > changedSignal.Address.TotalBitOffset &&
                                     fdtSignal.Address.TotalBitOffset < newBytesEnd);
        }
      }

      // Swap like signals only
      if (newSwappedBytes != 0 && (!swappedSignalEnd || enlargedOverothersSwap))
      {
        newSwappedBytes = signalSwappedBytes;
      }

      // The copy with the new swap size replaces whatever now starts at the original bit offset,
      // so repeated moves replace the previous copy rather than the grabbed original.
      var newSignal = new UserDefinedSignal(FindProcessChannelProxy(changedSignal), changedSignal.Address.TotalBitOffset,
                                            changedSignal.Name, changedSignal.FullName, changedSignal.DataType.GetSignalClass(), Common.ConnectionHelper.GetBitWidth(changedSignal), newSwappedBytes);

      AllSignals.Replace(GetSignalAtBitPosition(changedSignal.Address.TotalBitOffset, changedSignal.IOType), newSignal);
      Invalidate();
    }

    /// <summary>
    /// Applies the release point once more, then ends the swap drag.
    /// </summary>
    private void CompleteChangeSwapSize(Point location)
    {
      ChangeSwapSize(location);
      Reset(location);
      originalSignalToChangeSwapSize = null;
    }

    private void CompleteCreate(Point location)
    {
       Create(location);
      Reset(location);
      createSignal = null;
    }

    /// <summary>
    /// Commits the typed name only when not cancelled, valid, actually different and backed by a
    /// found process channel proxy; otherwise the text box shows the original name again. Clearing
    /// renameSignal makes any later call, such as one from a later focus loss, return at once.
    /// </summary>
    private void CompleteRenameSignal(TextBox textBox, bool cancel)
    {
      if (renameSignal == null)
      {
        return;
      }

      UserDefinedSignal newSignal = null;
      ILandaliaProcessChannelProxy proxy = FindProcessChannelProxy(renameSignal.OriginalSignal);

      // The renamed copy keeps the original offset, kind, bit width and swap size.
      if (proxy != null)
      {
        newSignal = new UserDefinedSignal(proxy, renameSignal.OriginalSignal.Address.TotalBitOffset,
                                          renameSignal.NewName, renameSignal.OriginalSignal.DataType.GetSignalClass(),
                                         Common.ConnectionHelper.GetBitWidth(renameSignal.OriginalSignal), renameSignal.OriginalSignal.SwappedBytes);
      }

      if (!cancel && renameSignal.IsValid && renameSignal.NewName != renameSignal.OriginalSignal.Name && newSignal != null)
      {
        AllSignals.Replace(renameSignal.OriginalSignal, newSignal);
      }
      else
      {
        textBox.Text = renameSignal.OriginalSignal.Name;
      }

      renameSignal = null;
      textBox.Focus();
    }

    /// <summary>
    /// After the final resize, a side whose pair entry reports EqualsProcessChannelProxy gets the
    /// proxy object back in the list in place of the user-defined copy that StartResize put there.
    /// </summary>
    private void CompleteResize(Point location)
    {
      ResizeSignal(location);

      if (resizeSignalPair.FirstSignal.EqualsProcessChannelProxy)
      {
        AllSignals.Replace(resizeSignalPair.FirstSignal.UserDefinedFdtSignal, resizeSignalPair.FirstSignal.ProcessChannelProxy);
      }

      if (resizeSignalPair.SecondSignal.EqualsProcessChannelProxy)
      {
        AllSignals.Replace(resizeSignalPair.SecondSignal.UserDefinedFdtSignal, resizeSignalPair.SecondSignal.ProcessChannelProxy);
      }

      // Repaints here only when the pair reports EqualsProcessChannelProxy; OnMouseUp and Cancel
      // repaint afterwards anyway.
      if (resizeSignalPair.EqualsProcessChannelProxy)
      {
        Invalidate();
      }

      Reset(location);
      resizeSignalPair = null;
    }

    /// <summary>
    /// Zero-sized rectangles, such as text clipped away, and null contexts add no hit region; the
    /// left-hand proxy column passes null contexts and so stays out of hit testing.
    /// </summary>
    private void CreateEditArea(Rectangle rect, IFdtSignal context, AreaEditProperty dataContent)
    {
      if (!rect.IsEmpty && context != null)
      {
        editAreas.Add(new EditArea(rect, context, dataContent));
      }
    }

    /// <summary>
    /// Copies the input and sorts the copy by total bit offset, the order CalculateUiSignalHeight
    /// and the gap check in painting rely on. List.Sort is not stable, so entries with equal
    /// offsets may come out in either order.
    /// </summary>
    private ReadOnlyCollection<T> CreateReadOnlySignalList<T>(IEnumerable<T> list) where T : IFdtSignal
    {
      var readOnlySignals = new List<T>(list);

      // Do not change the input till it is read in
      readOnlySignals.Sort((x, y) => x.Address.TotalBitOffset.CompareTo(y.Address.TotalBitOffset));
      return new ReadOnlyCollection<T>(readOnlySignals);
    }

    /// <summary>
    /// Appends ".n" with a rising counter until no signal in AllSignals or checkToo has the name.
    /// The counter is added to the last candidate, so with "A" and "A.0" taken the result is
    /// "A.0.1".
    /// </summary>
    private string CreateUniqueSignalName(string newSigName, List<IFdtSignal> checkToo = null)
    {
      if (newSigName == null)
      {
        throw new ArgumentNullException("newSigName");
      }

      bool doesNotExist = false;
      int i = 0;

      string newName = newSigName;
      while (!doesNotExist)
      {
        doesNotExist = true;
        if (AllSignals.Any(x => x.Name == newName) || (checkToo != null && checkToo.Any(x => x.Name == newName)))
        {
          newName = string.Format("{0}.{1}", newName, i++);
          doesNotExist = false;
        }
      }
      return newName;
    }

    /// <summary>
    /// Steps the kind Digital, Signed, Unsigned and back to Digital. Any other kind, or an area
    /// that is not a SignalKind glyph, throws InvalidOperationException. When no proxy covers the
    /// signal the list stays as it is, but the control still repaints.
    /// </summary>
    private void Cycle(EditArea area)
    {
      if (area.DataContent == AreaEditProperty.SignalKind)
      {
        SignalClass newClass;
        switch (area.Context.DataType.GetSignalClass())
        {
          case SignalClass.Digital:
            newClass = SignalClass.Signed;
            break;
          case SignalClass.Signed:
            newClass = SignalClass.Unsigned;
            break;
          case SignalClass.Unsigned:
            newClass = SignalClass.Digital;
            break;
          default:
            throw new InvalidOperationException();
        }
        ILandaliaProcessChannelProxy adapter = FindProcessChannelProxy(area.Context);
        if (adapter != null)
        {
          AllSignals.Replace(area.Context,
                             new UserDefinedSignal(adapter, area.Context.Address.TotalBitOffset, area.Context.Name, newClass,
                                                   Common.ConnectionHelper.GetBitWidth(area.Context), area.Context.SwappedBytes));
        }
        Invalidate();
      }
      else
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// A signal that is itself a proxy is returned directly; otherwise the proxy of the same
    /// direction whose bit range covers the signal's start offset is used.
    /// </summary>
    private ILandaliaProcessChannelProxy FindProcessChannelProxy(IFdtSignal signal)
    {
      var proxy = signal as ILandaliaProcessChannelProxy;

      if (proxy != null)
      {
        return proxy;
      }

      return FindProcessChannelProxy(signal.Address.TotalBitOffset, signal.IOType);
    }

    /// <summary>
    /// Finds the first proxy of the given direction with start &lt;= offset &lt; start + width; a
    /// proxy at bit 16 with width 16 covers offsets 16 to 31. Offsets that no proxy covers give
    /// null.
    /// </summary>
    private ILandaliaProcessChannelProxy FindProcessChannelProxy(long totalBitOffset, IOType direction)
    {
      return DtmSignals.FirstOrDefault(
        x => x.Address.TotalBitOffset <= totalBitOffset && x.Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(x) > totalBitOffset &&
             x.IOType == direction);
    }

    /// <summary>
    /// Returns the first user-defined signal of the same direction whose swap range, from its
    /// offset for SwappedBytes × 8 bits, contains the given signal's start; that can be the signal
    /// itself. Example: a swap at bit 16 with 2 bytes covers starts 16 to 31.
    /// </summary>
    private IUserDefinedFdtSignal FindSwaping(IFdtSignal signal)
    {
      foreach (IFdtSignal fdtSignal in AllSignals)
      {
        if (fdtSignal.IOType == signal.IOType)
        {
          var singal = fdtSignal as IUserDefinedFdtSignal;

          if (singal != null && singal.SwappedBytes != 0 && signal.Address.TotalBitOffset >= singal.Address.TotalBitOffset &&
              singal.Address.TotalBitOffset + (singal.SwappedBytes << 3) > signal.Address.TotalBitOffset)
          {
            return singal;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Each area counts 4 pixels larger on every side, so thin handles such as boundary lines can
    /// be hit; where areas overlap, the one added first during painting wins.
    /// </summary>
    private EditArea GetEditArea(Point location)
    {
      if (!Focused)
      {
        return null;
      }

      return editAreas.FirstOrDefault(candidate =>
                                      {
                                        Rectangle rect = candidate.Area;
                                        rect.Inflate(new Size(4, 4));
                                        return rect.Contains(location);
                                      });
    }

    /// <summary>
    /// Collects the signals of one direction that overlap the bit range from minAddress up to but
    /// not including maxAddress: those ending inside it, starting inside it or enclosing it.
    /// Example for range 10..12: a signal over 8..11 ends inside, one over 12..15 starts inside,
    /// one over 8..15 encloses it. The result keeps AllSignals order.
    /// </summary>
    private IList<IFdtSignal> GetHiddenSignals(long minAddress, long maxAddress, IOType ioType)
    {
      var list = new List<IFdtSignal>();

      foreach (IFdtSignal signal in AllSignals)
      {
        if (signal.IOType == ioType)
        {
          long searchMinAddress = signal.Address.TotalBitOffset;
          long searchMaxAddress = signal.Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(signal);
          if (searchMaxAddress > minAddress && searchMaxAddress <= maxAddress)
          {
            list.Add(signal);
            continue;
          }
          if (searchMinAddress >= minAddress && searchMinAddress < maxAddress)
          {
            list.Add(signal);
            continue;
          }
          if (searchMinAddress < minAddress && searchMaxAddress > maxAddress)
          {
            list.Add(signal);
          }
        }
      }
      return list;
    }

    /// <summary>
    /// Matches only a signal that starts exactly at the bit position, not one that merely covers
    /// it.
    /// </summary>
    private IFdtSignal GetSignalAtBitPosition(long bitPosition, IOType ioType)
    {
      return AllSignals.FirstOrDefault(candidate => candidate.Address.TotalBitOffset == bitPosition && candidate.IOType == ioType);
    }

    /// <summary>
    /// Uses the first signal's swap range as the reference and fails only when another signal lies
    /// in a different swap range; if the first signal is in no swap range the result is always
    /// true.
    /// </summary>
    private bool InSameSwaping(IList<IFdtSignal> signals)
    {
      if (signals.Count < 2)
      {
        return true;
      }

      IUserDefinedFdtSignal signaling = FindSwaping(signals[0]);

      for (int i = 1; i < signals.Count; i++)
      {
        IUserDefinedFdtSignal signalOne = FindSwaping(signals[i]);
        if (signaling != null && signalOne != null && !signaling.Equals(signalOne))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Starts the working list from the sorted original signals, shows only the columns that have
    /// signals and sizes the scrollbar; it runs in the constructor before the connection cache
    /// exists.
    /// </summary>
    private void Init()
    {
      allSignals = new List<IFdtSignal>(originalAllSignals);

      // Test for Inputs
      showInputs = AllSignals.Any(x1 => x1.IOType == IOType.Input);

      // Test for Outputs
      showOutputs = AllSignals.Any(x1 => x1.IOType == IOType.Output);

      bitSize = 16;
      SetScrollbar();
      Invalidate();
    }

    /// <summary>
    /// The scroll range is the taller column's row count times bitSize, plus the header start, one
    /// more row and 20 pixels, less the visible height. Example: 18 rows, bitSize 16 and a
    /// 300-pixel client area give 288 + 48 + 16 + 20 - 300 = 72. It also resets the offset and
    /// subscribes to ValueChanged each time it runs.
    /// </summary>
    private void SetScrollbar()
    {
      // Set adequate height for scrollbar:
      vScrollbar.Maximum = Math.Max(CalculateUiSignalHeight(originalDtmSignals, IOType.Input),
                                    CalculateUiSignalHeight(originalDtmSignals, IOType.Output)) * bitSize + YStart + bitSize + 20 - ClientRectangle.Height;
      offset = new Point();
      vScrollbar.SmallChange = 40;

      vScrollbar.ValueChanged += VScrollbar_OnValueChanged;
    }

    /// <summary>
    /// Follows the scrollbar: moves the content offset, drops any rename box placed for the old
    /// offset and repaints.
    /// </summary>
    private void VScrollbar_OnValueChanged(object sender, EventArgs e)
    {
      offset.Y = vScrollbar.Value;
      Controls.Clear();
      Invalidate();
    }

    // Determines whether the signal is connected or not
    private bool IsSignalConnected(IFdtSignal signal)
    {
      // Removes slashes and backslashes the same way as the cache, then does a linear lookup of
      // the full name.
      string toCheck = signal.FullName.Replace("/", string.Empty);
      toCheck = toCheck.Replace(@"\", string.Empty);

      // Check if the signal is in the connections cache
      if (connectionCache.Contains(toCheck))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Safety signals get a yellow name background, but only in the editable right-hand column.
    /// </summary>
    private Brush GetSignalNameBackgroundBrush(IFdtSignal signal, bool toTheLeft)
    {
      if (signal.IsSafeSignal && !toTheLeft)
      {
        return Brushes.Yellow;
      }
      return Brushes.Transparent;
    }

    /// <summary>
    /// Sets the point that later drag deltas are measured from.
    /// </summary>
    private void Reset(Point location)
    {
      startDrag = location;
    }

    /// <summary>
    /// Rounds the drag to whole rows as ((dy &lt;&lt; 1) / bitSize + 1) &gt;&gt; 1; with bitSize
    /// 16, dy 24 gives (3 + 1) &gt;&gt; 1 = 2 and dy -24 gives (-3 + 1) &gt;&gt; 1 = -1. The first
    /// signal grows by delta and the second shrinks by it, both rebuilt from their original offsets
    /// and widths. A delta that would leave either side with no bits is stored, but the last valid
    /// layout stays.
    /// </summary>
    private void ResizeSignal(Point location)
    {
      // (float-value-conversion a la c-language, round-commercial)
      int delta = ((((location.Y - startDrag.Y) << 1) / bitSize + 1) >> 1);
      if (resizeSignalPair.Delta == delta)
      {
        return;
      }

      resizeSignalPair.Delta = delta;

      if (delta < 0 && -delta >= resizeSignalPair.FirstSignal.OriginalBitWidth)
      {
        return;
      }

      if (delta > 0 && delta >= resizeSignalPair.SecondSignal.OriginalBitWidth)
      {
        return;
      }

      // Example: first at bit 0 width 8, second at bit 8 width 8; delta 3 gives first width 11 and
      // second starting at 11 with width 5, delta -3 gives first width 5 and second starting at 5
      // with width 11.
      var first = new UserDefinedSignal(resizeSignalPair.FirstSignal.ProcessChannelProxy, resizeSignalPair.FirstSignal.OrignilaTotalBitOffset,
                                        resizeSignalPair.FirstSignal.UserDefinedFdtSignal.Name,
                                        resizeSignalPair.FirstSignal.UserDefinedFdtSignal.DataType.GetSignalClass(),
                                        resizeSignalPair.FirstSignal.OriginalBitWidth + delta, resizeSignalPair.FirstSignal.UserDefinedFdtSignal.SwappedBytes);
      AllSignals.Replace(resizeSignalPair.FirstSignal.UserDefinedFdtSignal, first);
      resizeSignalPair.FirstSignal.UserDefinedFdtSignal = first;

      // With a negative delta the second signal is built on the first signal's proxy, because its
      // new start lies inside the first signal's original range; both offset formulas land on the
      // new boundary.
      var second = new UserDefinedSignal(delta < 0 ? resizeSignalPair.FirstSignal.ProcessChannelProxy : resizeSignalPair.SecondSignal.ProcessChannelProxy,
                                         delta < 0 ? resizeSignalPair.FirstSignal.OrignilaTotalBitOffset + resizeSignalPair.FirstSignal.OriginalBitWidth + delta : resizeSignalPair.SecondSignal.OrignilaTotalBitOffset + delta,
                                         resizeSignalPair.SecondSignal.UserDefinedFdtSignal.Name, resizeSignalPair.SecondSignal.UserDefinedFdtSignal.DataType.GetSignalClass(),
                                         resizeSignalPair.SecondSignal.OriginalBitWidth - delta, resizeSignalPair.SecondSignal.UserDefinedFdtSignal.SwappedBytes);

      AllSignals.Replace(resizeSignalPair.SecondSignal.UserDefinedFdtSignal, second);
      resizeSignalPair.SecondSignal.UserDefinedFdtSignal = second;

      Invalidate();
    }

    /// <summary>
    /// The cursor shows what a press would do: an I-beam for text, vertical arrows for drag
    /// handles, a cross for creating and a hand for cycling.
    /// </summary>
    private void SetCursorAndToolTip(Point location)
    {
      EditArea area = GetEditArea(location);
      if (area != null)
      {
        if (area.CanEditText)
        {
          Cursor = Cursors.IBeam;
        }
        else if (area.CanMoveUpDown)
        {
          Cursor = Cursors.SizeNS;
        }
        else if (area.CanCreate)
        {
          Cursor = Cursors.Cross;
        }
        else if (area.CanCycleThrough)
        {
          Cursor = Cursors.Hand;
        }
        else
        {
          Cursor = Cursor = Cursors.Default;
        }
        SetToolTipText(area);
      }
      else
      {
        Cursor = Cursors.Default;
        SetToolTipText(null);
      }
    }

    /// <summary>
    /// Only some area kinds get a tooltip; the text is set only when it differs from the current
    /// one, and any other kind hides the tooltip.
    /// </summary>
    private void SetToolTipText(EditArea editArea)
    {
      if (editArea == null)
      {
        toolTip.Hide(this);
        return;
      }

      string newTooltip = string.Empty;
      string original = toolTip.GetToolTip(this);

      switch (editArea.DataContent)
      {
        case AreaEditProperty.ConnectedSignal:
        case AreaEditProperty.ConnectedSignalKind:
        case AreaEditProperty.ConnectedName:
          newTooltip = commonResourceService.GetString("KrcIoAdapter.PiControl.NotEditable");
          break;

        case AreaEditProperty.Signal:
          newTooltip = commonResourceService.GetString("KrcIoAdapter.PiControl.DragToGroup");
          break;

        case AreaEditProperty.Name:
          // Shows the full name, since the painted name is cut at 42 characters.
          newTooltip = editArea.Context.Name;
          break;

        case AreaEditProperty.Swap:
          newTooltip = commonResourceService.GetString("KrcIoAdapter.PiControl.DragToSwap");
          break;
      }

      if (newTooltip != string.Empty)
      {
        if (original != newTooltip)
        {
          toolTip.SetToolTip(this, newTooltip);
        }
      }
      else
      {
        toolTip.Hide(this);
      }
    }

    /// <summary>
    ///   Sort the signals by startbit and startbyte
    ///   Should be used after and adding and changing the signals.
    /// </summary>
    private void SortSignals()
    {
      // List.Sort is not stable, so signals with the same offset may swap places.
      AllSignals.Sort((x, y) => x.Address.TotalBitOffset.CompareTo(y.Address.TotalBitOffset));
    }

    /// <summary>
    /// Asks for confirmation first. It iterates over an array copy because SplitSignal removes and
    /// appends list entries, then sorts once at the end since split parts are appended.
    /// </summary>
    private void SplitAllSignals()
    {
      DialogResult choice = MessageBox.Show(ParentForm, commonResourceService.GetString("KrcIoAdapter.SplitAllSignals.Prompt"),
          commonResourceService.GetString("KrcIoAdapter.SplitAllSignals.MenuItem"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (choice == DialogResult.Yes)
      {
        foreach (IFdtSignal signalToSplit in AllSignals.ToArray())
        {
          SplitSignal(signalToSplit);
        }
        SortSignals();
        Invalidate();
      }
    }

    /// <summary>
    /// Replaces one unconnected signal wider than one bit with one digital one-bit signal per bit.
    /// Each part is named after the original plus its bit number in the byte, made unique against
    /// the list and the parts built so far. Only the first part keeps the swap size. If any bit has
    /// no covering proxy nothing changes, since the list is touched only after all parts exist.
    /// Example: "Out" at bit 13, 3 wide, gives Out_5, Out_6 and Out_7.
    /// </summary>
    private void SplitSignal(IFdtSignal signalToSplit)
    {
      if (signalToSplit == null)
      {
        return;
      }

      int bitWidth = Common.ConnectionHelper.GetBitWidth(signalToSplit);
      if (bitWidth <= 1)
      {
        return;
      }

      if (IsSignalConnected(signalToSplit))
      {
        return;
      }

      var splittedSignals = new List<IFdtSignal>();

      for (int i = 0; i < bitWidth; i++)
      {
        long totalBitOffset = signalToSplit.Address.TotalBitOffset + i;
        string name = CreateUniqueSignalName(signalToSplit.Name + CreateAddressSuffix(totalBitOffset), splittedSignals);
        IFdtSignal signal;
        // A proxy being split serves as the channel for every part; any other signal looks up the
        // proxy covering each bit.
        if (!(signalToSplit is ILandaliaProcessChannelProxy))
        {
          signal = FindProcessChannelProxy(totalBitOffset, signalToSplit.IOType);
        }
        else
        {
          signal = signalToSplit;
        }
        if (signal == null)
        {
          return;
        }
        var newSignal = new UserDefinedSignal(signal, totalBitOffset, name, SignalClass.Digital, 1, i == 0 ? signalToSplit.SwappedBytes : 0);
        splittedSignals.Add(newSignal);
      }
      // Just in case: remove before add
      AllSignals.Remove(signalToSplit);

      // Add splitted signals
      AllSignals.AddRange(splittedSignals);
    }

    /// <summary>
    /// Sorting follows because split parts are appended at the end of the list.
    /// </summary>
    private void SplitSingleSignal(IFdtSignal signalToSplit)
    {
      SplitSignal(signalToSplit);
      SortSignals();
      Invalidate();
    }

    /// <summary>
    /// Remembers which bit row of the bar was pressed as (press Y - bar top) / bitSize; a press 40
    /// pixels below the top with bitSize 16 is bit 2. A connected signal starts no create drag,
    /// though startDrag is still moved.
    /// </summary>
    private void StartCreate(EditArea area, Point location)
    {
      Reset(location);

      IFdtSignal signal = area.Context;
      if (signal == null || IsSignalConnected(signal))
      {
        return;
      }

      createSignal = new CreateSignal(AllSignals, UserDefinedSignals, area.Context, (location.Y - area.Area.Y) / bitSize);
    }

    /// <summary>
    /// Only name areas can be renamed; other text areas are ignored here.
    /// </summary>
    private void StartEdit(EditArea area)
    {
      if (area.DataContent == AreaEditProperty.Name)
      {
        StartRenameSignal(area);
      }
    }

    /// <summary>
    /// Places a text box over the painted name, shifted back to control coordinates by subtracting
    /// the scroll offset and at least 100 pixels wide. The box passes keys, focus loss and edits to
    /// the handlers below and is removed by the next mouse release or scroll.
    /// </summary>
    private void StartRenameSignal(EditArea area)
    {
      renameSignal = new RenameSignal(area.Context, AllSignals);

      //setting minimum textbox width for
      //visibility and usability of textbox
      int newWidth = (area.Area.Width + 2);

      var textBox = new TextBox
                      {
                        Left = area.Area.Left - 1,
                        Width = (newWidth > 100) ? newWidth : 100,
                        Top = area.Area.Top - 3 - offset.Y,
                        Height = area.Area.Height + 6,
                        Text = renameSignal.NewName,
                        IsAccessible = true
                      };

      textBox.KeyPress += TextBoxKeyPress;
      textBox.LostFocus += TextBoxLostFocus;
      textBox.TextChanged += TextBoxTextChanged;
      Controls.Add(textBox);

      textBox.Focus();
    }

    /// <summary>
    /// A length handle pairs the signal above the boundary with the one starting exactly where it
    /// ends; the drag is refused if the lower one is swapped or either one is connected. A swap
    /// handle only records the area, and any other area kind throws InvalidOperationException.
    /// </summary>
    private void StartResize(EditArea area, Point location)
    {
      Reset(location);

      switch (area.DataContent)
      {
        case AreaEditProperty.DragBitLength:
          // The handle's context is the signal above the boundary, set in PaintSignals.
          IFdtSignal firstSignal = area.Context;
          if (firstSignal == null || IsSignalConnected(firstSignal))
          {
            return;
          }

          IFdtSignal secondSignal = GetSignalAtBitPosition(firstSignal.Address.TotalBitOffset +
                                                           Common.ConnectionHelper.GetBitWidth(firstSignal), firstSignal.IOType);

          if (secondSignal == null || secondSignal.SwappedBytes != 0 || IsSignalConnected(secondSignal))
          {
            return;
          }

          // A proxy entry is replaced by its user-defined copy first, so that ResizeSignal finds
          // the copy in the list when it swaps in newly built signals.
          var firstResize = new ResizeSignal(firstSignal, FindProcessChannelProxy(firstSignal));
          if (firstResize.IsProcessChannelProxy)
          {
            AllSignals.Replace(firstResize.ProcessChannelProxy, firstResize.UserDefinedFdtSignal);
          }

          var secondResize = new ResizeSignal(secondSignal, FindProcessChannelProxy(secondSignal));
          if (secondResize.IsProcessChannelProxy)
          {
            AllSignals.Replace(secondResize.ProcessChannelProxy, secondResize.UserDefinedFdtSignal);
          }

          resizeSignalPair = new ResizeSignalPair(firstResize, secondResize);

          if (firstResize.IsProcessChannelProxy || secondResize.IsProcessChannelProxy)
          {
            Invalidate();
          }
          break;
        case AreaEditProperty.Swap:
          originalSignalToChangeSwapSize = area;
          break;
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Enter commits and Escape cancels the rename; both mark the key handled and then disable the
    /// box, which TextBoxTextChanged enables again on further typing.
    /// </summary>
    private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
    {
      var textBox = (TextBox)sender;
      switch (e.KeyChar)
      {
        case '\r':
          e.Handled = true;
          CompleteRenameSignal((TextBox)sender, false);
          textBox.Enabled = false;
          break;
        case '\x1b':
          e.Handled = true;
          CompleteRenameSignal((TextBox)sender, true);
          textBox.Enabled = false;
          break;
      }
      if (textBox != null)
      {
        textBox.Focus();
      }
    }

    /// <summary>
    /// Leaving the box commits the name as Enter does; after a commit or cancel, renameSignal is
    /// null and this call does nothing.
    /// </summary>
    private void TextBoxLostFocus(object sender, EventArgs e)
    {
      CompleteRenameSignal((TextBox)sender, false);
    }

    /// <summary>
    /// Shows validity while typing: the box turns red for an invalid new name and white otherwise.
    /// </summary>
    private void TextBoxTextChanged(object sender, EventArgs e)
    {
      if (renameSignal == null)
      {
        return;
      }
      var textBox = (TextBox)sender;
      textBox.Enabled = true;
      renameSignal.NewName = textBox.Text;
      textBox.BackColor = renameSignal.IsValid ? Color.White : Color.Red;
    }

    /// <summary>
    /// Fills and then outlines a polygon, both shifted by the scroll offset.
    /// </summary>
    private void PaintFigure(Graphics g, Brush brush, Pen pen, PointF[] points)
    {
      g.FillPolygonOffset(this, offset, brush, points);
      g.DrawPolygonOffset(this, offset, pen, points);
    }

    /// <summary>
    /// Builds a new signal from the pressed bit over the dragged rows: downward it covers delta
    /// bits starting at the pressed one, upward the pressed bit plus the bits above it. Each move
    /// starts over from the drag-start snapshot. A range with no proxy, gaps, uncovered ends,
    /// connected signals or mixed swap ranges is rejected and the previous state stays. An accepted
    /// range cuts the covered signals, keeps their parts outside it and inserts one signal for it.
    /// </summary>
    private void Create(Point location)
    {
      lock (lockObject)
      {
        int delta = ((((location.Y - startDrag.Y) << 1) / bitSize + 1) >> 1);
        if (createSignal.Delta == delta)
        {
          return;
        }
        createSignal.Delta = delta;

        // Restores the unchanged snapshot when the drag is back at zero, or spans exactly the
        // original width, and the press was on the first or last bit of the signal.
        if (createSignal.Delta == 0 || Math.Abs(delta) == createSignal.OriginalBitWidth)
        {
          if (createSignal.StartBit == 0 || (createSignal.StartBit == (createSignal.OriginalBitWidth - 1)))
          {
            allSignals = new List<IFdtSignal>(createSignal.AllSignals);
            return;
          }
        }

        // Example: signal at bit 8, pressed bit 2 and delta 3 give minAddress 10 and maxAddress
        // 13, bits 10 to 12; delta -2 gives 8 and 11, bits 8 to 10.
        long minAddress = createSignal.OriginlaTotalBitOffset + createSignal.StartBit + (createSignal.Delta < 0 ? delta : 0);
        long maxAddress = createSignal.OriginlaTotalBitOffset + createSignal.StartBit + (createSignal.Delta < 0 ? 1 : delta);
        if (minAddress == maxAddress)
        {
          return;
        }

        // The new signal is built on the proxy covering the start of the range.
        ILandaliaProcessChannelProxy adapter = FindProcessChannelProxy(minAddress, createSignal.OriginalIOType);
        if (adapter == null)
        {
          return;
        }

        IList<IFdtSignal> hiddenSignals = GetHiddenSignals(minAddress, maxAddress, createSignal.OriginalIOType);
        if (hiddenSignals.Count == 0)
        {
          return;
        }

        // The covered signals must reach from minAddress to maxAddress without leaving either end
        // bare; they come in list order, which SortSignals keeps sorted by offset.
        if (hiddenSignals[0].Address.TotalBitOffset > minAddress)
        {
          return;
        }

        if (hiddenSignals[hiddenSignals.Count - 1].Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(
                                                                                                                hiddenSignals[hiddenSignals.Count - 1]) < maxAddress)
        {
          return;
        }

        if (hiddenSignals.Any(IsSignalConnected))
        {
          return;
        }

        if (!IsGapFree(hiddenSignals))
        {
          return;
        }

        if (!InSameSwaping(hiddenSignals))
        {
          return;
        }

        // The checks above ran on the list left by the previous move; the list is now reset to the
        // snapshot and the covered signals are collected again before anything changes.
        allSignals = new List<IFdtSignal>(createSignal.AllSignals);

        hiddenSignals = GetHiddenSignals(minAddress, maxAddress, createSignal.OriginalIOType);

        // Remove all hidden signals
        foreach (IFdtSignal signal2 in hiddenSignals)
        {
          AllSignals.Remove(signal2);
        }

        // Add all hidden signals
        foreach (IFdtSignal signal2 in hiddenSignals)
        {
          // A covered signal starting before the range keeps its head as a signal ending at
          // minAddress; one ending after it keeps its tail from maxAddress on, with its swap size
          // only if it started exactly there. Example: range 10..12 cutting a signal over 8..15
          // leaves 8..9 and 13..15.
          if (signal2.Address.TotalBitOffset < minAddress)
          {
            AllSignals.Add(new UserDefinedSignal(FindProcessChannelProxy(signal2), signal2.Address.TotalBitOffset,
                                                 CreateUniqueSignalName(signal2.Name),
                                                 signal2.DataType.GetSignalClass(),
                                                 (int)(minAddress - signal2.Address.TotalBitOffset), signal2.SwappedBytes));
          }
          if (signal2.Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(signal2) > maxAddress)
          {
            AllSignals.Add(new UserDefinedSignal(FindProcessChannelProxy(maxAddress, createSignal.OriginalIOType), maxAddress,
                                                 CreateUniqueSignalName(signal2.Name),
                                                 signal2.DataType.GetSignalClass(),
                                                 (int)(signal2.Address.TotalBitOffset + Common.ConnectionHelper.GetBitWidth(signal2) - maxAddress),
                                                 signal2.Address.TotalBitOffset == maxAddress ? signal2.SwappedBytes : 0));
          }
        }

        // Add changed signal replacing all hidden signals
        AllSignals.Add(new UserDefinedSignal(adapter, minAddress, CreateUniqueSignalName(createSignal.StartSignal.Name), createSignal.StartSignal.DataType.GetSignalClass(),
                                             (int)(maxAddress - minAddress),
                                             createSignal.StartSignal.Address.TotalBitOffset == minAddress ? createSignal.StartSignal.SwappedBytes : 0));

        // Sort allsignals
        SortSignals();

        Invalidate();
      }
    }

    /// <summary>
    /// Writes the bit count at the middle of a signal, with arrows to its top and bottom ends;
    /// signals of three bits or fewer get neither. The number becomes a BitLength edit area only
    /// when the signal is editable and a context is given.
    /// </summary>
    private void PaintLengthArrow(Graphics g, int length, Brush textBrush, Pen borderPen, Point point, IFdtSignal context, bool editable)
    {
      // Paint arrows only with lengths over three
      if (length <= 3)
      {
        return;
      }

      Rectangle rect;
      if (editable)
      {
        rect = PaintString(g, textBrush, length.ToString(CultureInfo.InvariantCulture), new PointF(point.X, point.Y + (bitSize >> 1) + length * bitSize / 2),
                          ContentAlignment.MiddleCenter, context, AreaEditProperty.BitLength, null);
      }
      else
      {
        rect = PaintString(g, textBrush, length.ToString(CultureInfo.InvariantCulture), new PointF(point.X, point.Y + (bitSize >> 1) + length * bitSize / 2),
                          ContentAlignment.MiddleCenter, null, AreaEditProperty.None, null);
      }

      // Calculate arrow coordinates:
      int top = point.Y + bitSize;
      // Arrow tips sit one row inside the signal's top and bottom; with bitSize 16 the heads are
      // 12 pixels long and 6 pixels wide. The shaft lines stop at the label rectangle.
      int upperHalf = top + bitSize * 4 / 5;
      int left = point.X - bitSize / 5;
      int right = point.X + bitSize / 5;
      int bottom = point.Y + bitSize * length;
      int lowerHalf = bottom - bitSize * 4 / 5;

      g.FillPolygonOffset(this, offset, textBrush, new[] { new PointF(point.X, top), new PointF(right, upperHalf), new PointF(left, upperHalf) });
      g.FillPolygonOffset(this, offset, textBrush, new[] { new PointF(point.X, bottom), new PointF(right, lowerHalf), new PointF(left, lowerHalf) });
      g.DrawLineOffset(this, offset, borderPen, new Point(point.X, upperHalf), new Point(point.X, rect.Top - 2));
      g.DrawLineOffset(this, offset, borderPen, new Point(point.X, rect.Top + bitSize - 2), new Point(point.X, lowerHalf));
    }

    /// <summary>
    /// A horizontal tick two rows wide marking a signal boundary.
    /// </summary>
    private void PaintMark(Graphics g, Pen borderPen, int x, int y)
    {
      g.DrawLineOffset(this, offset, borderPen, new Point(x, y), new Point(x + bitSize * 2, y));
    }

    /// <summary>
    /// Draws the bar one row wide and length rows tall, with grid lines between the bits and a
    /// boundary tick at its top. It then registers the bar as a Signal area, or as ConnectedSignal
    /// when not editable.
    /// </summary>
    private void PaintSignal(Graphics g, int barLeft, int top, int length, Pen borderPen, Brush backBrush, int markLeft,
                             Pen gridPen, IFdtSignal context, bool editable)
    {
      var bar = new Rectangle(barLeft, top, bitSize, length * bitSize);

      PaintMark(g, borderPen, markLeft, top);
      g.FillRectangleOffset(this, offset, backBrush, bar);

      top += bitSize;

      for (int i = 1; i < length; i++)
      {
        g.DrawLineOffset(this, offset, gridPen, new Point(barLeft, top), new Point(barLeft + bitSize, top));
        top += bitSize;
      }


      g.DrawRectangleOffset(this, offset, borderPen, bar);
      AreaEditProperty editProperty = editable ? AreaEditProperty.Signal : AreaEditProperty.ConnectedSignal;
      CreateEditArea(bar, context, editProperty);
    }

    /// <summary>
    /// Clips to this direction's half, writes the direction name, then draws the proxies left of
    /// the half's centre and the working list right of it; the old clip is restored afterwards.
    /// </summary>
    private void PaintSignals(Graphics g, IOType ioType, int x, int width, SignalPens pens)
    {
      Region oldClip = g.Clip;
      g.Clip = new Region(new Rectangle(x, 0, width, Height));

      PaintString(g, new Font(Font.FontFamily, 14, FontStyle.Bold), Brushes.Black, ioType.ToString(), new PointF(x + width / 2, bitSize), ContentAlignment.TopCenter, null);
      PaintSignals(g, DtmSignals.ToList(), ioType, x + width / 2, true, pens);
      PaintSignals(g, AllSignals, ioType, x + width / 2, false, pens);

      g.Clip = oldClip;
    }

    /// <summary>
    /// Lays out one column from YStart down in list order, one row per bit plus a spacer row
    /// wherever a signal does not start where the previous one ended. Signals outside the view
    /// still advance top but are neither drawn nor hit-testable. The left-hand proxy column uses
    /// pale pens and null contexts, so only the right-hand column reacts to the mouse.
    /// </summary>
    private void PaintSignals(Graphics g, IReadOnlyCollection<IFdtSignal> signals, IOType ioType, int pos, bool toTheLeft, SignalPens pens)
    {
      if (signals == null || !signals.Any())
      {
        return; //precond
      }
      int barLeft = pos;
      int top = YStart;                                         // Start at this point

      if (toTheLeft)
      {
        // Add extra space on the left side for user defined signals
        barLeft -= bitSize;
      }

      int barRight, textLeft, swapLeft, addressLeft, markLeft;
      ContentAlignment textAlign;
      // Horizontal layout relative to pos; with bitSize 16 on the right side the bar spans pos to
      // pos+16, the address starts at pos+24, the kind glyph is centred at pos+64, the name starts
      // at pos+80 and the swap bracket sits at pos-64.
      if (toTheLeft)
      {   // Align left side of symbols right and left:
        barRight = barLeft - (bitSize << 1);
        textAlign = ContentAlignment.MiddleRight;
        swapLeft = barRight - (bitSize << 1);
        textLeft = barRight - (bitSize * 3);
        addressLeft = barLeft - (bitSize >> 1);
      }
      else
      {   // Align right side of symbols left
        barRight = barLeft + bitSize;
        textAlign = ContentAlignment.MiddleLeft;
        textLeft = barRight + (bitSize << 2);
        swapLeft = barRight + (bitSize * 3);
        addressLeft = barRight + (bitSize >> 1);
      }
      markLeft = barRight - bitSize * 5;
      var swapEnd = (long)0;

      // Carries the previous signal's editable flag into the next loop pass.
      bool prevConnected = true;
      IFdtSignal prevSignal = null;
      foreach (IFdtSignal signal in signals.Where(x => x.IOType == ioType))
      {
        int length = Common.ConnectionHelper.GetBitWidth(signal);
        bool editable = !IsSignalConnected(signal);

        // True when the signal does not start where the previous one ended; a spacer row and an
        // extra tick are then added.
        bool connected = prevSignal != null && !(Common.ConnectionHelper.GetBitWidth(prevSignal) + prevSignal.Address.TotalBitOffset == signal.Address.TotalBitOffset);
        if (connected)
        {
          top += bitSize;
        }

        if (IsPrintable(top, length))
        {
          IFdtSignal editSignal = toTheLeft ? null : signal;
          Pen borderPen = editable
                            ? toTheLeft ? pens.BorderPenBright : pens.BorderPen
                            : pens.BorderPenBright;
          Pen gridPen = (toTheLeft || !editable) ? pens.GridPenBright : pens.GridPen;
          Brush barBrush = (toTheLeft || !editable) ? pens.BackBrushBright : pens.BackBrush;
          Brush textBrush = (toTheLeft || !editable) ? pens.TextBrushBright : pens.TextBrush;
          Brush nameBackgroundBrush = GetSignalNameBackgroundBrush(signal, toTheLeft);
          if (connected)
          {
            PaintMark(g, borderPen, barRight, top - bitSize);
          }

          // Remembers where the latest swap range ends, so no length handle is offered at a
          // boundary lying exactly on that end.
          if (signal.SwappedBytes > 1)
          {
            swapEnd = signal.Address.TotalBitOffset + signal.SwappedBytes * 8;
          }

          // A length handle is placed on the boundary above this signal, in the right-hand column
          // only, when this signal and the previous one are editable and contiguous. Its context
          // is the signal above, which StartResize pairs with this one.
          if (!toTheLeft && editable && (!connected && prevConnected) && swapEnd != signal.Address.TotalBitOffset)
          {
            CreateEditArea(new Rectangle(Math.Min(barRight, pos), top - (bitSize >> 2), (bitSize << 2), (bitSize >> 1)),
                          prevSignal, AreaEditProperty.DragBitLength);
          }

          Brush paintBackgroundBrush = barBrush;
          PaintString(g, textBrush, signal.DisplayAddress, new PointF(addressLeft, top + (bitSize >> 1)), textAlign, null, AreaEditProperty.None, null);

          // Long names are cut to 42 characters here; the tooltip on the name area shows them in
          // full.
          string displayName = CutString(signal.Name, 42);
          if (editable)
          {
            PaintString(g, textBrush, displayName, new PointF(textLeft, top + length * bitSize / 2), textAlign, editSignal, AreaEditProperty.Name,
                        nameBackgroundBrush);
          }
          else
          {
            PaintString(g, textBrush, displayName, new PointF(textLeft, top + length * bitSize / 2), textAlign, editSignal, AreaEditProperty.ConnectedName,
                        nameBackgroundBrush);
          }
          PaintLengthArrow(g, length, textBrush, borderPen, new Point(barRight + bitSize, top), editSignal, editable);

          PaintSignal(g, barLeft, top, length, borderPen, paintBackgroundBrush, barRight, gridPen, editSignal, editable);
          PaintSignalType(g, swapLeft, top + bitSize * length / 2, length, signal, toTheLeft, editable);

          using (var gradientBrush = new LinearGradientBrush(new Rectangle(markLeft, top, bitSize, bitSize), Color.OrangeRed, Color.Orange, 0f))
          {
            PaintSwapBorder(g, toTheLeft ? pens.ThickPenBright : pens.ThickPen, gradientBrush, markLeft, top, signal, toTheLeft);
          }
        }

        // Advances past the signal whether or not it was drawn, so positions stay fixed while
        // scrolling.
        top += length * bitSize;
        prevSignal = signal;
        prevConnected = editable;
      }
      // Closes the column with a tick under its last signal.
      PaintMark(g, toTheLeft ? pens.BorderPenBright : pens.BorderPen, barRight, top);
    }

    /// <summary>
    /// A signal may be visible when its bottom lies below the scroll offset and a point one signal
    /// height above its top lies above the visible bottom. Example with offset 0, height 300 and
    /// bitSize 16: a 4-row signal at top 350 gives 350 - 64 = 286 &lt; 300, so it is drawn.
    /// </summary>
    private bool IsPrintable(int top, int length)
    {
      var startOffset = top - length * bitSize < 0 ? 0 : top - length * bitSize;
      // If the signal is below the current screen but could have parts be displayed
      if (top + length * bitSize > offset.Y)
        return startOffset < ClientRectangle.Height + offset.Y;
      return false;
    }

    /// <summary>
    /// Draws a kind glyph one row square centred on (x, y): a plus with a bar under it for signed,
    /// a plus for unsigned, a bar and a circle for digital, and a cross-like shape for any other
    /// kind. Single-bit signals get no glyph. In the right-hand column the three known kinds become
    /// SignalKind areas, or ConnectedSignalKind ones for connected signals.
    /// </summary>
    private void PaintSignalType(Graphics g, int x, int y, int bitLength, IFdtSignal signal, bool toTheLeft, bool editable)
    {
      if (bitLength <= 1)
      {
        return;
      }

      // The same one-row square serves as the gradient box and as the hit rectangle of the glyph.
      var textRect = new Rectangle(x - (bitSize >> 1), y - (bitSize >> 1), bitSize, bitSize);
      using (var brush = new LinearGradientBrush(textRect, ColorExtension.BrightenIf(Color.Orange, toTheLeft || !editable),
                                                 ColorExtension.BrightenIf(Color.OrangeRed, toTheLeft || !editable), 45.0f))
      using (var pen = new Pen(ColorExtension.BrightenIf(Color.Black, toTheLeft || !editable)))
      {
        switch (signal.DataType.GetSignalClass())
        {
          case SignalClass.Signed:
            int left = x - (bitSize >> 1);
            int leftCenter = x - (bitSize >> 3);
            int rightCenter = x + (bitSize >> 3);
            int right = x + (bitSize >> 1);
            int topStart = y - (bitSize >> 1);
            int topCenter = y - (bitSize >> 2);
            int verticalCenter = y;
            int bottomCenter = y + (bitSize * 3 / 8);
            int bottomEnd = y + (bitSize >> 1);
            int bottomCenter2 = bottomEnd - (bitSize >> 2);
            PaintFigure(g, brush, pen, new[]
                                         {
                                           new PointF(left, topCenter),
                                           new PointF(leftCenter, topCenter),
                                           new PointF(leftCenter, topStart),
                                           new PointF(rightCenter, topStart),
                                           new PointF(rightCenter, topCenter),
                                           new PointF(right, topCenter),
                                           new PointF(right, verticalCenter),
                                           new PointF(rightCenter, verticalCenter),
                                           new PointF(rightCenter, bottomCenter),
                                           new PointF(leftCenter, bottomCenter),
                                           new PointF(leftCenter, verticalCenter),
                                           new PointF(left, verticalCenter)
                                         });
            PaintFigure(g, brush, pen, new[]
                                         {
                                           new PointF(left, bottomCenter2),
                                           new PointF(right, bottomCenter2),
                                           new PointF(right, bottomEnd),
                                           new PointF(left, bottomEnd)
                                         });
            if (!toTheLeft)
            {
              var type = editable ? AreaEditProperty.SignalKind : AreaEditProperty.ConnectedSignalKind;
              CreateEditArea(textRect, signal, type);
            }
            return;
          case SignalClass.Unsigned:
            left = x - (bitSize >> 1);
            leftCenter = x - (bitSize >> 3);
            rightCenter = x + (bitSize >> 3);
            right = x + (bitSize >> 1);
            topStart = y - (bitSize >> 1);
            topCenter = y - (bitSize >> 3);
            bottomCenter = y + (bitSize >> 3);
            bottomEnd = y + (bitSize >> 1);
            PaintFigure(g, brush, pen, new[]
                                         {
                                           new PointF(left, topCenter),
                                           new PointF(leftCenter, topCenter),
                                           new PointF(leftCenter, topStart),
                                           new PointF(rightCenter, topStart),
                                           new PointF(rightCenter, topCenter),
                                           new PointF(right, topCenter),
                                           new PointF(right, bottomCenter),
                                           new PointF(rightCenter, bottomCenter),
                                           new PointF(rightCenter, bottomEnd),
                                           new PointF(leftCenter, bottomEnd),
                                           new PointF(leftCenter, bottomCenter),
                                           new PointF(left, bottomCenter)
                                         });
            if (!toTheLeft)
            {
              var type = editable ? AreaEditProperty.SignalKind : AreaEditProperty.ConnectedSignalKind;
              CreateEditArea(textRect, signal, type);
            }
            return;
          case SignalClass.Digital:
            left = x - (bitSize >> 1);
            int firstRight = left + (bitSize >> 3);
            int lastLeft = x - (bitSize >> 2);
            right = x + (bitSize >> 1);
            topStart = y - (bitSize >> 1);
            bottomEnd = y + (bitSize >> 1);
            PaintFigure(g, brush, pen, new[]
                                         {
                                           new PointF(left, topStart),
                                           new PointF(firstRight, topStart),
                                           new PointF(firstRight, bottomEnd),
                                           new PointF(left, bottomEnd)
                                         });
            var rectangle = new Rectangle(lastLeft, topStart, right - lastLeft, bottomEnd - topStart);
            g.FillEllipseOffset(this, offset, brush, rectangle);
            g.DrawEllipseOffset(this, offset, pen, rectangle);
            if (!toTheLeft)
            {
              var type = editable ? AreaEditProperty.SignalKind : AreaEditProperty.ConnectedSignalKind;
              CreateEditArea(textRect, signal, type);
            }
            return;
          default:
            left = x - (bitSize >> 1);
            int l1_5 = left + 3;
            int centerLeft = x - 3;
            int center = x;
            int centerRight = x + 3;
            int right1_5 = x + (bitSize >> 1);
            int r1_5 = right1_5 - 3;
            topStart = y - (bitSize >> 1);
            int top1_5 = topStart + 3;
            topCenter = y - 3;
            int middle = y;
            bottomCenter = y + 3;
            int bottomEnd1_5 = y + (bitSize >> 1);
            int b1_5 = bottomEnd1_5 - 3;
            PaintFigure(g, brush, pen, new[]
                                         {
                                           new PointF(left, top1_5),
                                           new PointF(l1_5, topStart),
                                           new PointF(center, topCenter),
                                           new PointF(r1_5, topStart),
                                           new PointF(right1_5, top1_5),
                                           new PointF(centerRight, middle),
                                           new PointF(right1_5, b1_5),
                                           new PointF(r1_5, bottomEnd1_5),
                                           new PointF(center, bottomCenter),
                                           new PointF(l1_5, bottomEnd1_5),
                                           new PointF(left, b1_5),
                                           new PointF(centerLeft, middle)
                                         });
            return;
        }
      }
    }

    /// <summary>
    /// Shifts the anchor by the measured text size according to the alignment, fills the background
    /// and draws the text. The returned rectangle is the text bounds cut to the clip, with zero
    /// width or height when none of it is inside.
    /// </summary>
    private Rectangle PaintString(Graphics g, Font font, Brush brush, string value, PointF point, ContentAlignment alignment,
                                  Brush backgroudBrush = null)
    {
      SizeF textSize = g.MeasureString(value, font);

      // Adjust coordinates to string size:
      switch (alignment)
      {
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          point.X -= textSize.Width / 2f;
          break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          point.X -= textSize.Width;
          break;
      }
      switch (alignment)
      {
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          point.Y -= textSize.Height;
          break;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          point.Y -= textSize.Height / 2f;
          break;
      }

      var rectangle = new Rectangle((int)Math.Max(point.X, g.ClipBounds.Left),
                                    (int)Math.Max(point.Y, g.ClipBounds.Top),
                                    Math.Max((int)Math.Min(point.X + textSize.Width, g.ClipBounds.Right) - (int)Math.Max(point.X, g.ClipBounds.Left),
                                                   0),
                                    Math.Max((int)Math.Min(point.Y + textSize.Height, g.ClipBounds.Bottom) - (int)Math.Max(point.Y, g.ClipBounds.Top),
                                                   0));

      g.FillRectangleOffset(this, offset, backgroudBrush ?? Brushes.Transparent, rectangle);
      g.DrawStringOffset(this, offset, value, font, brush, point);
      return rectangle;
    }

    /// <summary>
    /// Also registers the text rectangle as an edit area for the given context and kind.
    /// </summary>
    private Rectangle PaintString(Graphics g, Brush brush, string value, PointF point, ContentAlignment alignment,
      IFdtSignal context, AreaEditProperty dataContent, Brush backgroudBrush = null)
    {
      Rectangle rectangle = PaintString(g, Font, brush, value, point, alignment, backgroudBrush);
      CreateEditArea(rectangle, context, dataContent);
      return rectangle;
    }

    /// <summary>
    /// Only byte-aligned signals in the right-hand column get swap marks. An unswapped signal not
    /// inside another's swap range gets a short line with a Swap handle; a swapped one gets a
    /// bracket over SwappedBytes × 8 rows with the Swap handle at its lower end. Example with
    /// bitSize 16 and 2 swapped bytes: 2 × 8 × 16 = 256 pixels, less half a row, gives 248.
    /// </summary>
    private void PaintSwapBorder(Graphics g, Pen pen, Brush brush, int x, int y, IFdtSignal signal, bool toTheLeft)
    {
      if (!toTheLeft && ((signal.Address.TotalBitOffset & 7) == 0))
      {
        int length = signal.SwappedBytes * 8 * bitSize;
        if (length == 0)
        {
          long address = signal.Address.TotalBitOffset;
          // Counts only signals strictly inside a swap range, so a signal that starts a range or
          // lies past its end still gets its handle.
          if (!AllSignals.Any(
                              ds =>
                              ds.IOType == signal.IOType && ds.Address.TotalBitOffset < address &&
                              address < ds.Address.TotalBitOffset + ds.SwappedBytes * 8))
          {
            g.DrawLineOffset(this, offset, pen, new Point(x, y), new Point(x + bitSize, y));
            CreateEditArea(new Rectangle(x, y - (bitSize >> 2), bitSize, (bitSize >> 1)), signal, AreaEditProperty.Swap);
          }
        }
        else
        {
          length -= (bitSize >> 1);
          g.FillPolygonOffset(this, offset, brush,
                             new[]
                               {
                                 new PointF(x + bitSize, y),
                                 new PointF(x, y + bitSize),
                                 new PointF(x, y + length - bitSize),
                                 new PointF(x + bitSize, y + length)
                               });
          g.DrawLinesOffset(this, offset, pen,
                            new[]
                              {
                                new PointF(x + bitSize, y),
                                new PointF(x, y + bitSize),
                                new PointF(x, y + length - bitSize),
                                new PointF(x + bitSize, y + length)
                              });
          CreateEditArea(new Rectangle(x, y + length - bitSize, bitSize, bitSize), signal, AreaEditProperty.Swap);
          g.DrawLineOffset(this, offset, pen, new Point(x, y + length), new Point(x + bitSize, y + length));
        }
      }
    }
  }
}
