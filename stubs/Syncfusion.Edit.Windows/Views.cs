// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Implementation;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit
{
    /// <summary>
    /// A control with its own scroll bars whose values are pixel offsets of the shown area.
    /// </summary>
    public class IntelliScrollableControl : Control
    {
        public IntelliScrollableControl()
        {
            this.HScrollBar = new HScrollBar { Dock = DockStyle.Bottom, Minimum = 0 };
            this.VScrollBar = new VScrollBar { Dock = DockStyle.Right, Minimum = 0 };
            this.Controls.Add(this.HScrollBar);
            this.Controls.Add(this.VScrollBar);
            this.HScrollBar.ValueChanged += (s, e) => this.Invalidate();
            this.VScrollBar.ValueChanged += (s, e) => this.Invalidate();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        public HScrollBar HScrollBar { get; }

        public VScrollBar VScrollBar { get; }

        internal int ViewWidth => Math.Max(0, this.ClientSize.Width - this.VScrollBar.Width);

        internal int ViewHeight => Math.Max(0, this.ClientSize.Height - this.HScrollBar.Height);

        internal static void SetRange(ScrollBar bar, int content, int view, int smallChange)
        {
            bar.SmallChange = Math.Max(1, smallChange);
            bar.LargeChange = Math.Max(1, view);
            bar.Maximum = Math.Max(0, content);
            int max = Math.Max(0, bar.Maximum - bar.LargeChange + 1);
            if (bar.Value > max)
            {
                bar.Value = max;
            }
        }

        internal static void ScrollTo(ScrollBar bar, int value)
        {
            bar.Value = Math.Max(bar.Minimum, Math.Min(value, Math.Max(0, bar.Maximum - bar.LargeChange + 1)));
        }
    }

    /// <summary>
    /// A view on the text of its edit control.
    /// </summary>
    public class StreamEditControl : IntelliScrollableControl
    {
        internal bool m_bDraggingSelectedText;

        internal StreamEditControl(EditControl owner)
        {
            this.Owner = owner;
        }

        internal EditControl Owner { get; }

        public LexemParser Parser => this.Owner.Parser;
    }

    /// <summary>
    /// The view that draws the text, margin, marks and caret and takes keyboard and mouse input.
    /// </summary>
    public class FileEditControl : StreamEditControl
    {
        private const int IndicatorWidth = 16;

        internal bool m_bModified;

        private readonly ToolTip toolTip = new ToolTip();
        private readonly Timer hoverTimer = new Timer { Interval = 600 };
        private Point lastMouse;
        private bool selecting;

        internal FileEditControl(EditControl owner)
            : base(owner)
        {
            this.CursorManager = new CursorManager(this);
            this.AllowDrop = true;
            this.Cursor = Cursors.IBeam;
            this.HScrollBar.Scroll += (s, e) => this.Invalidate();
            this.VScrollBar.Scroll += (s, e) => this.Invalidate();
            this.hoverTimer.Tick += this.HoverTimer_Tick;
        }

        public event EventHandler<StreamCloseEventArgs> StreamClose;

        internal int CaretLine => this.Owner.CurrentLine;

        internal int CaretColumn => this.Owner.CurrentColumn;

        internal bool IsSelecting => this.selecting;

        internal CursorManager CursorManager { get; }

        /// <summary>
        /// Width of the margin left of the text.
        /// </summary>
        internal int TextDrawOffset
        {
            get
            {
                int offset = this.Owner.ShowIndicatorMargin ? IndicatorWidth : 0;
                if (this.Owner.ShowLineNumbers)
                {
                    offset += (int)Math.Ceiling((this.Owner.PhysicalLineCount.ToString().Length + 1) * this.Parser.Cell.Width);
                }

                return offset + 2;
            }
        }

        internal void RaiseStreamClose(StreamCloseEventArgs e) => this.StreamClose?.Invoke(this, e);

        internal bool DeleteSelected() => this.Owner.DeleteSelectionText();

        /// <summary>
        /// The searchInCollapsed and textToFind arguments are ignored in this stub, so only the
        /// expression, start point and direction reach Owner.Find; in the library searchInCollapsed
        /// decides whether collapsed text is searched.
        /// </summary>
        internal FindResult GetFindResult(IParsePoint start, Regex expression, bool searchInCollapsed, bool searchUp, string textToFind)
        {
            return this.Owner.Find(start, expression, searchUp);
        }

        internal void HideToolTip()
        {
            this.hoverTimer.Stop();
            this.toolTip.Hide(this);
        }

        internal void SelectAllText() => this.Owner.SelectAll();

        internal void CopySelection() => this.Owner.Copy();

        internal void CutSelection() => this.Owner.Cut();

        internal void PasteText() => this.Owner.Paste();

        internal Point ToVirtual(Point client)
        {
            SizeF cell = this.Parser.Cell;
            int column = (int)Math.Round((client.X - this.TextDrawOffset + this.HScrollBar.Value) / cell.Width) + 1;
            int line = (int)Math.Floor((client.Y + this.VScrollBar.Value) / cell.Height) + 1;
            return new Point(column, line);
        }

        internal Point ToClient(int line, int column)
        {
            SizeF cell = this.Parser.Cell;
            return new Point((int)((column - 1) * cell.Width) + this.TextDrawOffset - this.HScrollBar.Value, (int)((line - 1) * cell.Height) - this.VScrollBar.Value);
        }

        internal void UpdateScrollBars()
        {
            SizeF cell = this.Parser.Cell;
            int longest = this.Owner.Lines.Length == 0 ? 0 : this.Owner.Lines.Max(l => l.Length);
            SetRange(this.VScrollBar, (int)(this.Owner.PhysicalLineCount * cell.Height), this.ViewHeight, (int)cell.Height);
            SetRange(this.HScrollBar, (int)((longest + 1) * cell.Width) + this.TextDrawOffset, this.ViewWidth, (int)cell.Width);
        }

        internal void EnsureVisible(int line, int column)
        {
            SizeF cell = this.Parser.Cell;
            int top = (int)((line - 1) * cell.Height);
            if (top < this.VScrollBar.Value)
            {
                ScrollTo(this.VScrollBar, top);
            }
            else if (top + cell.Height > this.VScrollBar.Value + this.ViewHeight)
            {
                ScrollTo(this.VScrollBar, (int)(top + cell.Height - this.ViewHeight));
            }

            int left = (int)((column - 1) * cell.Width);
            int textWidth = this.ViewWidth - this.TextDrawOffset;
            if (left < this.HScrollBar.Value)
            {
                ScrollTo(this.HScrollBar, left);
            }
            else if (left + cell.Width > this.HScrollBar.Value + textWidth)
            {
                ScrollTo(this.HScrollBar, (int)(left + cell.Width - textWidth));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            EditControl owner = this.Owner;
            if (owner.PaintingSuspended)
            {
                return;
            }

            Graphics g = e.Graphics;
            SizeF cell = this.Parser.Cell;
            Font font = owner.Language[0].Font;
            Color textColor = owner.Language[0].FontColor;
            int offset = this.TextDrawOffset;
            int lineHeight = Math.Max(1, (int)cell.Height);
            g.FillRectangle(this.Enabled ? SystemBrushes.Window : SystemBrushes.Control, 0, 0, this.ViewWidth, this.ViewHeight);
            g.FillRectangle(SystemBrushes.Control, 0, 0, offset - 2, this.ViewHeight);

            int first = this.VScrollBar.Value / lineHeight + 1;
            int last = Math.Min(owner.PhysicalLineCount, (this.VScrollBar.Value + this.ViewHeight) / lineHeight + 1);
            var textArea = new Rectangle(offset, 0, Math.Max(0, this.ViewWidth - offset), this.ViewHeight);
            owner.GetSelection(out int selStartLine, out int selStartColumn, out int selEndLine, out int selEndColumn);
            for (int line = first; line <= last; line++)
            {
                string text = owner.GetLineText(line);
                int y = (line - 1) * lineHeight - this.VScrollBar.Value;
                g.SetClip(textArea);
                foreach (var range in owner.BackRanges.Where(r => r.StartLine <= line && r.EndLine >= line))
                {
                    this.FillColumns(g, range, line, text.Length, y, lineHeight, range.Color);
                }

                if (owner.HasSelection && selStartLine <= line && selEndLine >= line)
                {
                    var range = new EditControl.Range(selStartLine, selStartColumn, selEndLine, selEndColumn, SystemColors.Highlight);
                    this.FillColumns(g, range, line, text.Length + 1, y, lineHeight, SystemColors.Highlight);
                }

                // Each tab is drawn as a single space, so a tab takes one cell of width here,
                // whereas the library widens tabs to its tab size.
                TextRenderer.DrawText(g, text.Replace('\t', ' '), font, new Point(offset - this.HScrollBar.Value, y), textColor, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping);
                foreach (var underline in owner.Underlines.Where(r => r.StartLine <= line && r.EndLine >= line))
                {
                    int from = line == underline.StartLine ? underline.StartColumn : 1;
                    int to = line == underline.EndLine ? underline.EndColumn : text.Length + 1;
                    int x1 = this.ToClient(line, from).X, x2 = Math.Max(this.ToClient(line, to).X, x1 + (int)cell.Width);
                    using (var pen = new Pen(underline.Format.LineColor, underline.Format.UnderlineWeight == Enums.UnderlineWeight.Bold ? 2 : 1))
                    {
                        int baseLine = y + lineHeight - 2;
                        if (underline.Format.UnderlineStyle == Enums.UnderlineStyle.Wave)
                        {
                            var points = Enumerable.Range(0, Math.Max(2, (x2 - x1) / 2 + 1)).Select(i => new Point(x1 + i * 2, baseLine + (i % 2 == 0 ? 0 : -2))).ToArray();
                            g.DrawLines(pen, points);
                        }
                        else
                        {
                            g.DrawLine(pen, x1, baseLine, x2, baseLine);
                        }
                    }
                }

                g.ResetClip();
                if (owner.ShowLineNumbers)
                {
                    TextRenderer.DrawText(g, line.ToString(), font, new Rectangle(owner.ShowIndicatorMargin ? IndicatorWidth : 0, y, offset - 2 - (owner.ShowIndicatorMargin ? IndicatorWidth : 0), lineHeight), SystemColors.GrayText, TextFormatFlags.Right | TextFormatFlags.NoPadding);
                }

                if (owner.Bookmarks.TryGetValue(line, out BookmarkPaintEventHandler painters))
                {
                    painters(this, new BookmarkPaintEventArgs(g, new Rectangle(0, y, IndicatorWidth, lineHeight), line));
                }
            }

            if (this.Focused && !owner.ReadOnly)
            {
                Point caret = this.ToClient(owner.CurrentLine, owner.CurrentColumn);
                if (caret.X >= offset)
                {
                    g.DrawLine(SystemPens.WindowText, caret.X, caret.Y, caret.X, caret.Y + lineHeight - 1);
                }
            }

            base.OnPaint(e);
        }

        private void FillColumns(Graphics g, EditControl.Range range, int line, int lineEnd, int y, int height, Color color)
        {
            int from = line == range.StartLine ? range.StartColumn : 1;
            int to = line == range.EndLine ? range.EndColumn : lineEnd;
            int x1 = this.ToClient(line, from).X, x2 = this.ToClient(line, Math.Max(to, from)).X;
            using (var brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, x1, y, Math.Max(x2 - x1, 1), height);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateScrollBars();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Tab:
                case Keys.Enter:
                case Keys.Escape:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                this.Owner.RaiseKeyDown(e);
            }

            if (!e.Handled)
            {
                e.Handled = this.Owner.HandlePopupKey(e.KeyCode) || this.Owner.KeyBinder.Execute(e.KeyData, this) || this.Owner.HandleKey(e);
            }

            if (e.Handled)
            {
                e.SuppressKeyPress = true;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar))
            {
                this.Owner.TypeChar(e.KeyChar);
                e.Handled = true;
            }

            this.Owner.RaiseKeyPress(e);
            this.Owner.AfterTyping(e.KeyChar);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            this.HideToolTip();
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Point place = this.ToVirtual(e.Location);
            if (this.Owner.ShowIndicatorMargin && e.X < IndicatorWidth)
            {
                if (place.Y >= 1 && place.Y <= this.Owner.PhysicalLineCount)
                {
                    this.Owner.RaiseIndicatorMarginClick(new IndicatorClickEventArgs(place.Y));
                }

                return;
            }

            this.Owner.MoveCaret(place.Y, place.X, (ModifierKeys & Keys.Shift) == Keys.Shift);
            this.selecting = true;
            this.Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.selecting && e.Button == MouseButtons.Left)
            {
                Point place = this.ToVirtual(e.Location);
                this.Owner.MoveCaret(place.Y, place.X, true);
            }

            if (e.Location != this.lastMouse)
            {
                this.lastMouse = e.Location;
                this.toolTip.Hide(this);
                this.hoverTimer.Stop();
                this.hoverTimer.Start();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.selecting = false;
            this.Capture = false;
            base.OnMouseUp(e);
            this.Owner.RaiseMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            this.Owner.SelectWordAtCaret();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if ((ModifierKeys & Keys.Control) != Keys.Control)
            {
                ScrollTo(this.VScrollBar, this.VScrollBar.Value - Math.Sign(e.Delta) * 3 * this.VScrollBar.SmallChange);
            }

            this.Owner.RaiseMouseWheel(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.HideToolTip();
        }

        protected override void OnDragEnter(DragEventArgs drgevent) => this.Owner.RaiseDragEnter(drgevent);

        protected override void OnDragOver(DragEventArgs drgevent) => this.Owner.RaiseDragOver(drgevent);

        protected override void OnDragDrop(DragEventArgs drgevent) => this.Owner.RaiseDragDrop(drgevent);

        protected override void OnDragLeave(EventArgs e) => this.Owner.RaiseDragLeave(e);

        internal void ShowPopupText(string text, int line, int column)
        {
            if (string.IsNullOrEmpty(text))
            {
                this.toolTip.Hide(this);
                return;
            }

            Point place = this.ToClient(line + 1, column);
            this.toolTip.Show(text, this, place.X, place.Y + 2);
        }

        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            this.hoverTimer.Stop();
            if (!this.Owner.ShowContextTooltip || !this.ClientRectangle.Contains(this.lastMouse))
            {
                return;
            }

            var args = new UpdateTooltipEventArgs(this.lastMouse.X, this.lastMouse.Y);
            this.Owner.RaiseUpdateContextToolTip(args);
            if (!string.IsNullOrEmpty(args.Text))
            {
                this.toolTip.Show(args.Text, this, this.lastMouse.X + 12, this.lastMouse.Y + 18);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.hoverTimer.Dispose();
                this.toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
