// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Implementation;
using Syncfusion.Windows.Forms.Edit.Implementation.Formatting;
using Syncfusion.Windows.Forms.Edit.Implementation.IO;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit
{
    /// <summary>
    /// A text editor: holds the text, caret, selection, undo history and marks, and shows them in
    /// its view. Lines and columns are one-based; a virtual position is a Point with X = column and
    /// Y = line.
    /// </summary>
    public class EditControl : UserControl, ISupportInitialize
    {
        private readonly TextStream stream = new TextStream();
        private readonly FileEditControl edtCode;
        private readonly Stack<Snapshot> undoStack = new Stack<Snapshot>();
        private readonly Stack<Snapshot> redoStack = new Stack<Snapshot>();
        private FormatManager language;
        private int caretLine = 1, caretColumn = 1, anchorLine = 1, anchorColumn = 1;
        private bool insertMode = true;
        private bool typing;
        private int suspendPainting;
        private ListBox choiceList;
        private ChoiceController choice;
        private ContextPromptUpdateEventArgs prompt;

        public EditControl()
        {
            this.Parser = new LexemParser(this.stream, this.MeasureCell);
            this.ApplyConfiguration(this.Configurator.DefaultLanguage);
            this.edtCode = new FileEditControl(this) { Dock = DockStyle.Fill };
            this.Controls.Add(this.edtCode);
        }

        public event EventHandler SelectionChanged;

        public event EventHandler CursorPositionChanged;

        public event EventHandler InsertModeChanged;

        public event EventHandler CanUndoRedoChanged;

        public event EventHandler<UpdateTooltipEventArgs> UpdateContextToolTip;

        public event EventHandler<IndicatorClickEventArgs> IndicatorMarginClick;

        public event CancelEventHandler ContextChoiceBeforeOpen;

        public event ContextChoiceEventHandler ContextChoiceOpen;

        public event ContextChoiceCloseEventHandler ContextChoiceClose;

        public event ContextChoiceItemSelectedEventHandler ContextChoiceItemSelected;

        public event EventHandler<ContextPromptUpdateEventArgs> ContextPromptOpen;

        public event EventHandler<ContextPromptUpdateEventArgs> ContextPromptUpdate;

        public event EventHandler<ContextPromptCloseEventArgs> ContextPromptClose;

        public LexemParser Parser { get; }

        public IFormatManager Language => this.language;

        public Configurator Configurator { get; } = new Configurator();

        public KeyBinder KeyBinder { get; } = new KeyBinder();

        public bool ReadOnly { get; set; }

        public bool WordWrap { get; set; }

        public bool MarkLineWrapping { get; set; }

        public bool MarkWrappedLines { get; set; }

        public bool ShowLineNumbers { get; set; } = true;

        public bool ShowWhitespaces { get; set; }

        public bool ShowIndicatorMargin { get; set; } = true;

        public bool ShowSelectionMargin { get; set; }

        public bool MarkChangedLines { get; set; }

        public bool TransparentSelection { get; set; }

        public bool VirtualSpaceMode { get; set; }

        public bool UseTabStops { get; set; }

        public bool UseTabs { get; set; } = true;

        public int TabSize { get; set; } = 4;

        public int[] TabStopsArray { get; set; }

        public AutoIndentMode AutoIndentMode { get; set; } = AutoIndentMode.Block;

        public BrushInfo ContextTooltipBackgroundBrush { get; set; }

        public bool ShowContextTooltip { get; set; } = true;

        public bool SaveOnClose { get; set; }

        public bool ContextMenuEnabled { get; set; }

        public bool ShowIndentationGuidelines { get; set; }

        public bool ShowHorizontalSplitters { get; set; }

        public bool ShowVerticalSplitters { get; set; }

        public bool ShowOutliningCollapsers { get; set; }

        /// <summary>
        /// Sets the text's encoding (the stand-in keeps none: it writes no file itself).
        /// </summary>
        public void SetEncoding(Encoding encoding)
        {
        }

        public bool InsertMode
        {
            get { return this.insertMode; }
            set
            {
                if (this.insertMode != value)
                {
                    this.insertMode = value;
                    this.InsertModeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The text with its lines joined by line feeds.
        /// </summary>
        public override string Text
        {
            get { return this.stream?.Text ?? string.Empty; }
            set
            {
                this.Edit(() =>
                {
                    this.stream.Text = value;
                    this.caretLine = this.caretColumn = this.anchorLine = this.anchorColumn = 1;
                });
            }
        }

        public string[] Lines => this.stream.Lines.ToArray();

        public int PhysicalLineCount => this.stream.LineCount;

        public string GetLineText(int line) => this.stream.GetLineText(line) ?? string.Empty;

        public ILexemLine GetLine(int line) => this.Parser.GetLine(line);

        public int CurrentLine
        {
            get { return this.caretLine; }
            set { this.SetCaretKeepingSelection(value, this.caretColumn); }
        }

        public int CurrentColumn
        {
            get { return this.caretColumn; }
            set { this.SetCaretKeepingSelection(this.caretLine, value); }
        }

        public int VisualColumn => this.caretColumn;

        public Point CurrentPosition
        {
            get { return new Point(this.caretColumn, this.caretLine); }
            set { this.SetCaretKeepingSelection(value.Y, value.X); }
        }

        /// <summary>
        /// Scroll offsets of the view in pixels.
        /// </summary>
        public Point ScrollPosition
        {
            get { return new Point(this.edtCode.HScrollBar.Value, this.edtCode.VScrollBar.Value); }
            set
            {
                IntelliScrollableControl.ScrollTo(this.edtCode.HScrollBar, value.X);
                IntelliScrollableControl.ScrollTo(this.edtCode.VScrollBar, value.Y);
            }
        }

        /// <summary>
        /// The selected range, or null when nothing is selected.
        /// </summary>
        public EditSelection Selection
        {
            get
            {
                if (!this.HasSelection)
                {
                    return null;
                }

                this.GetSelection(out int sl, out int sc, out int el, out int ec);
                return new EditSelection(this.Parser.GetCoordinatePoint(sl, sc), this.Parser.GetCoordinatePoint(el, ec));
            }
        }

        public string SelectedText
        {
            get
            {
                if (!this.HasSelection)
                {
                    return string.Empty;
                }

                this.GetSelection(out int sl, out int sc, out int el, out int ec);
                return this.stream.GetText(sl, sc, el, ec);
            }
            set
            {
                if (!this.ReadOnly)
                {
                    this.Edit(() => this.ReplaceSelection(value ?? string.Empty));
                }
            }
        }

        public bool CanUndo => this.undoStack.Count > 0;

        public bool CanRedo => this.redoStack.Count > 0;

        public bool CanCopy => this.HasSelection;

        public bool CanCut => this.HasSelection && !this.ReadOnly;

        public bool CanPaste => !this.ReadOnly && Clipboard.ContainsText();

        internal bool HasSelection => this.anchorLine != this.caretLine || this.anchorColumn != this.caretColumn;

        internal bool PaintingSuspended => this.suspendPainting > 0;

        internal List<Range> BackRanges { get; } = new List<Range>();

        internal List<Range> Underlines { get; } = new List<Range>();

        internal Dictionary<int, BookmarkPaintEventHandler> Bookmarks { get; } = new Dictionary<int, BookmarkPaintEventHandler>();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            this.edtCode.UpdateScrollBars();
        }

        public void ApplyConfiguration(string languageName)
        {
            this.ApplyConfiguration(this.Configurator.Find(languageName) ?? this.Configurator.DefaultLanguage);
        }

        public void ApplyConfiguration(ConfigLanguage configLanguage)
        {
            this.language = configLanguage.CreateFormatManager();
            this.language.Changed += (s, e) => this.Remeasure();
            this.Remeasure();
        }

        public ISnippetFormat RegisterUnderlineFormat(Color lineColor, UnderlineStyle style, UnderlineWeight weight)
        {
            return new SnippetFormat("Underline", this.language[0].Font, this.language[0].FontColor, lineColor, style, weight);
        }

        public void SetUnderline(Point start, Point end, ISnippetFormat format)
        {
            this.Underlines.Add(new Range(start.Y, start.X, end.Y, end.X, format.LineColor) { Format = format });
            this.edtCode?.Invalidate();
        }

        /// <summary>
        /// Removes the underlines that overlap the range.
        /// </summary>
        public void RemoveUnderline(CoordinatePoint start, CoordinatePoint end)
        {
            this.Underlines.RemoveAll(u => Compare(u.EndLine, u.EndColumn, start.VirtualLine, start.VirtualColumn) >= 0 && Compare(u.StartLine, u.StartColumn, end.VirtualLine, end.VirtualColumn) <= 0);
            this.edtCode.Invalidate();
        }

        public void SetBackgroundColor(CoordinatePoint start, CoordinatePoint end, Color color)
        {
            this.BackRanges.Add(new Range(start.VirtualLine, start.VirtualColumn, end.VirtualLine, end.VirtualColumn, color));
            this.edtCode.Invalidate();
        }

        /// <summary>
        /// Removes every back colour range that touches the line.
        /// </summary>
        public void RemoveLineBackColor(int line)
        {
            this.BackRanges.RemoveAll(r => r.StartLine <= line && r.EndLine >= line);
            this.edtCode.Invalidate();
        }

        public void SetCustomBookmark(int line, BookmarkPaintEventHandler painter)
        {
            this.Bookmarks.TryGetValue(line, out BookmarkPaintEventHandler painters);
            this.Bookmarks[line] = painters + painter;
            this.edtCode.Invalidate();
        }

        public void RemoveCustomBookmark(int line, BookmarkPaintEventHandler painter)
        {
            if (this.Bookmarks.TryGetValue(line, out BookmarkPaintEventHandler painters))
            {
                painters -= painter;
                if (painters == null)
                {
                    this.Bookmarks.Remove(line);
                }
                else
                {
                    this.Bookmarks[line] = painters;
                }
            }

            this.edtCode.Invalidate();
        }

        public void SuspendPainting() => this.suspendPainting++;

        public void ResumePainting()
        {
            if (this.suspendPainting > 0 && --this.suspendPainting == 0)
            {
                this.edtCode.Invalidate();
            }
        }

        /// <summary>
        /// Outlining is not offered, so all lines are always expanded.
        /// </summary>
        public void ExpandAll()
        {
        }

        /// <summary>
        /// An empty body: Syncfusion's EditControl turns outlining (collapsible regions) on with
        /// this call, but this stub offers no outlining, so calling it changes nothing.
        /// </summary>
        public void SwitchCollapsingOn()
        {
        }

        /// <summary>
        /// Also an empty body: in Syncfusion this turns outlining off, while in this stub outlining
        /// is never on, so there is nothing to switch off.
        /// </summary>
        public void SwitchCollapsingOff()
        {
        }

        public void GoTo(int line)
        {
            this.MoveCaret(line, 1, false);
        }

        public void SetSelection(int columnStart, int lineStart, int columnEnd, int lineEnd)
        {
            this.stream.Normalize(ref lineStart, ref columnStart);
            this.stream.Normalize(ref lineEnd, ref columnEnd);
            this.anchorLine = lineStart;
            this.anchorColumn = columnStart;
            this.SetCaret(lineEnd, columnEnd, true);
        }

        public void SelectAll()
        {
            this.SetSelection(1, 1, this.stream.GetLineText(this.stream.LineCount).Length + 1, this.stream.LineCount);
        }

        public void SelectLine(int line)
        {
            if (line < this.stream.LineCount)
            {
                this.SetSelection(1, line, 1, line + 1);
            }
            else
            {
                this.SetSelection(1, line, this.GetLineText(line).Length + 1, line);
            }
        }

        public void InsertText(int line, int column, string text)
        {
            if (!this.ReadOnly)
            {
                this.Edit(() =>
                {
                    this.stream.Insert(ref line, ref column, text);
                    this.PlaceCaret(line, column);
                });
            }
        }

        public void DeleteText(CoordinatePoint start, CoordinatePoint end)
        {
            if (!this.ReadOnly)
            {
                this.Edit(() =>
                {
                    int sl = start.VirtualLine, sc = start.VirtualColumn, el = end.VirtualLine, ec = end.VirtualColumn;
                    this.stream.Order(ref sl, ref sc, ref el, ref ec);
                    this.stream.Delete(sl, sc, el, ec);
                    this.PlaceCaret(sl, sc);
                });
            }
        }

        public void DeleteAll()
        {
            this.Edit(() =>
            {
                this.stream.Text = string.Empty;
                this.PlaceCaret(1, 1);
            });
        }

        /// <summary>
        /// Deletes the character right of the caret, or the line break at the line end.
        /// </summary>
        public void DeleteChar()
        {
            if (!this.ReadOnly)
            {
                this.Edit(() => this.stream.Delete(this.caretLine, this.caretColumn, this.caretLine, this.caretColumn + 1));
            }
        }

        public void Undo() => this.Restore(this.undoStack, this.redoStack);

        public void Redo() => this.Restore(this.redoStack, this.undoStack);

        public void ResetUndoInfo()
        {
            this.undoStack.Clear();
            this.redoStack.Clear();
            this.CanUndoRedoChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Copy()
        {
            if (this.HasSelection)
            {
                Clipboard.SetText(this.SelectedText);
            }
        }

        public void Cut()
        {
            if (this.CanCut)
            {
                this.Copy();
                this.SelectedText = string.Empty;
            }
        }

        public void Paste()
        {
            if (this.CanPaste)
            {
                this.SelectedText = Clipboard.GetText();
            }
        }

        public Point ConvertOffsetToVirtualPosition(long offset)
        {
            IParsePoint point = this.stream.GetParsePoint(offset);
            return new Point(point.Position, point.Line);
        }

        public long ConvertVirtualPositionToOffset(Point position) => this.stream.GetOffset(position.Y, position.X);

        /// <summary>
        /// The place under a point of the view, limited to the text.
        /// </summary>
        public Point PointToVirtualPosition(Point point)
        {
            Point place = this.edtCode.ToVirtual(point);
            int line = place.Y, column = place.X;
            this.stream.Normalize(ref line, ref column);
            return new Point(column, line);
        }

        /// <summary>
        /// The place under a point of the view; a point outside the view or below the last line throws
        /// <see cref="ArgumentOutOfRangeException"/>.
        /// </summary>
        public Point PointToPhysicalPosition(Point point)
        {
            Point place = this.edtCode.ToVirtual(point);
            if (!this.edtCode.ClientRectangle.Contains(point) || place.Y < 1 || place.Y > this.stream.LineCount)
            {
                throw new ArgumentOutOfRangeException(nameof(point));
            }

            return new Point(Math.Max(1, Math.Min(place.X, this.GetLineText(place.Y).Length + 1)), place.Y);
        }

        /// <summary>
        /// First column of the word the caret stands in or right after.
        /// </summary>
        public int GetCurrentWordColumn()
        {
            string text = this.GetLineText(this.caretLine);
            int column = Math.Min(this.caretColumn, text.Length + 1);
            while (column > 1 && LexemParser.IsWordChar(text[column - 2]))
            {
                column--;
            }

            return column;
        }

        /// <summary>
        /// The lexems between the innermost open bracket left of the caret and the caret, or null
        /// when the caret is not inside brackets on its line.
        /// </summary>
        public IList GetLexemsInsideCurrentStack(bool includeBracket)
        {
            var lexems = this.Parser.GetLine(this.caretLine).LineLexems.Where(l => l.Column < this.caretColumn).ToList();
            int depth = 0;
            for (int i = lexems.Count - 1; i >= 0; i--)
            {
                if (lexems[i].Text == ")")
                {
                    depth++;
                }
                else if (lexems[i].Text == "(" && depth-- == 0)
                {
                    return new ArrayList(lexems.Skip(includeBracket ? i : i + 1).ToArray());
                }
            }

            return null;
        }

        public void MarkSearchResult(FindResult result)
        {
            if (!result.IsEmpty)
            {
                this.SetSelection(result.StartColumn, result.StartLine, result.EndColumn, result.EndLine);
            }
        }

        public void ShowContextChoice()
        {
            this.CloseContextChoice();
            this.GetDropper(out ILexem dropper, out ILexem before);
            var controller = new ChoiceController(dropper, before);
            var cancel = new CancelEventArgs();
            this.ContextChoiceBeforeOpen?.Invoke(controller, cancel);
            if (cancel.Cancel)
            {
                return;
            }

            this.ContextChoiceOpen?.Invoke(controller);
            if (controller.Items.Count == 0)
            {
                this.ContextChoiceClose?.Invoke(controller, DialogResult.Cancel);
                return;
            }

            this.choice = controller;
            this.choiceList = new ListBox { IntegralHeight = false, TabStop = false };
            this.choiceList.Items.AddRange(controller.Items.Cast<object>().ToArray());
            Point place = this.edtCode.ToClient(this.caretLine + 1, this.GetCurrentWordColumn());
            this.choiceList.Bounds = new Rectangle(place, controller.FormSize.IsEmpty ? new Size(200, 100) : controller.FormSize);
            this.choiceList.DoubleClick += (s, e) => this.CommitChoice();
            this.edtCode.Controls.Add(this.choiceList);
            this.UpdateChoiceSelection();
        }

        public void CloseContextChoice() => this.CloseChoice(DialogResult.Cancel);

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.edtCode.Focus();
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            drgevent.Effect = !this.ReadOnly && drgevent.Data.GetDataPresent(DataFormats.UnicodeText) ? DragDropEffects.Copy & drgevent.AllowedEffect : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (!this.ReadOnly && drgevent.Data.GetData(DataFormats.UnicodeText) is string text)
            {
                Point place = this.PointToVirtualPosition(this.edtCode.PointToClient(new Point(drgevent.X, drgevent.Y)));
                this.MoveCaret(place.Y, place.X, false);
                this.SelectedText = text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.SaveOnClose)
            {
                this.edtCode.RaiseStreamClose(new StreamCloseEventArgs());
            }

            base.Dispose(disposing);
        }

        internal void RaiseKeyDown(KeyEventArgs e) => this.OnKeyDown(e);

        internal void RaiseKeyPress(KeyPressEventArgs e) => this.OnKeyPress(e);

        internal void RaiseMouseUp(MouseEventArgs e) => this.OnMouseUp(e);

        internal void RaiseMouseWheel(MouseEventArgs e) => this.OnMouseWheel(e);

        internal void RaiseDragEnter(DragEventArgs e) => this.OnDragEnter(e);

        internal void RaiseDragOver(DragEventArgs e) => this.OnDragOver(e);

        internal void RaiseDragDrop(DragEventArgs e) => this.OnDragDrop(e);

        internal void RaiseDragLeave(EventArgs e) => this.OnDragLeave(e);

        internal void RaiseIndicatorMarginClick(IndicatorClickEventArgs e) => this.IndicatorMarginClick?.Invoke(this, e);

        internal void RaiseUpdateContextToolTip(UpdateTooltipEventArgs e) => this.UpdateContextToolTip?.Invoke(this, e);

        internal void GetSelection(out int startLine, out int startColumn, out int endLine, out int endColumn)
        {
            startLine = this.anchorLine;
            startColumn = this.anchorColumn;
            endLine = this.caretLine;
            endColumn = this.caretColumn;
            this.stream.Order(ref startLine, ref startColumn, ref endLine, ref endColumn);
        }

        internal bool DeleteSelectionText()
        {
            if (!this.HasSelection || this.ReadOnly)
            {
                return false;
            }

            this.SelectedText = string.Empty;
            return true;
        }

        internal FindResult Find(IParsePoint start, Regex expression, bool searchUp)
        {
            string text = this.Text;
            int startIndex = (int)Math.Min(text.Length, this.stream.GetOffset(start.Line, start.Position) - (start.Line - 1));
            Match match;
            var matches = expression.Matches(text).Cast<Match>().ToList();
            if (searchUp)
            {
                match = matches.LastOrDefault(m => MatchStart(m) < startIndex) ?? matches.LastOrDefault();
            }
            else
            {
                match = matches.FirstOrDefault(m => MatchStart(m) >= startIndex) ?? matches.FirstOrDefault();
            }

            if (match == null)
            {
                return FindResult.Empty;
            }

            Group group = FoundGroup(match);
            ToPlace(text, group.Index, out int sl, out int sc);
            ToPlace(text, group.Index + group.Length, out int el, out int ec);
            return new FindResult(match, sl, sc, el, ec);
        }

        internal void MoveCaret(int line, int column, bool extend)
        {
            this.typing = false;
            this.stream.Normalize(ref line, ref column);
            if (!extend)
            {
                this.anchorLine = line;
                this.anchorColumn = column;
            }

            this.SetCaret(line, column, true);
        }

        internal void SelectWordAtCaret()
        {
            int start = this.GetCurrentWordColumn();
            string text = this.GetLineText(this.caretLine);
            int end = start;
            while (end <= text.Length && LexemParser.IsWordChar(text[end - 1]))
            {
                end++;
            }

            this.SetSelection(start, this.caretLine, end, this.caretLine);
        }

        internal bool HandlePopupKey(Keys key)
        {
            if (this.prompt != null && key == Keys.Escape)
            {
                this.ClosePrompt();
                return true;
            }

            if (this.choice == null)
            {
                return false;
            }

            switch (key)
            {
                case Keys.Up:
                case Keys.Down:
                    int index = this.choiceList.SelectedIndex + (key == Keys.Up ? -1 : 1);
                    this.choiceList.SelectedIndex = Math.Max(0, Math.Min(index, this.choiceList.Items.Count - 1));
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    this.CommitChoice();
                    return true;
                case Keys.Escape:
                    this.CloseChoice(DialogResult.Cancel);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Caret movement and editing keys; returns whether the key was used.
        /// </summary>
        internal bool HandleKey(KeyEventArgs e)
        {
            bool extend = e.Shift;
            int line = this.caretLine, column = this.caretColumn;
            int pageLines = Math.Max(1, (int)(this.edtCode.ViewHeight / this.Parser.Cell.Height) - 1);
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (column > 1) column--; else if (line > 1) { line--; column = this.GetLineText(line).Length + 1; }
                    break;
                case Keys.Right:
                    if (column <= this.GetLineText(line).Length) column++; else if (line < this.stream.LineCount) { line++; column = 1; }
                    break;
                case Keys.Up:
                    line--;
                    break;
                case Keys.Down:
                    line++;
                    break;
                case Keys.PageUp:
                    line -= pageLines;
                    break;
                case Keys.PageDown:
                    line += pageLines;
                    break;
                case Keys.Home:
                    if (e.Control) line = 1;
                    column = 1;
                    break;
                case Keys.End:
                    if (e.Control) line = this.stream.LineCount;
                    column = this.GetLineText(Math.Max(1, Math.Min(line, this.stream.LineCount))).Length + 1;
                    break;
                case Keys.Insert:
                    this.InsertMode = !this.InsertMode;
                    return true;
                case Keys.Back:
                    if (!this.ReadOnly && !this.DeleteSelectionText() && (column > 1 || line > 1))
                    {
                        this.MoveCaret(line, column, false);
                        this.HandleKey(new KeyEventArgs(Keys.Left));
                        this.DeleteChar();
                    }

                    return true;
                case Keys.Delete:
                    if (!this.DeleteSelectionText())
                    {
                        this.DeleteChar();
                    }

                    return true;
                case Keys.Enter:
                    if (!this.ReadOnly)
                    {
                        string current = this.GetLineText(line);
                        string indent = this.AutoIndentMode == AutoIndentMode.None ? string.Empty : new string(current.TakeWhile(c => c == ' ' || c == '\t').ToArray());
                        this.SelectedText = "\n" + indent;
                    }

                    return true;
                case Keys.Tab:
                    if (!this.ReadOnly)
                    {
                        this.SelectedText = this.UseTabs ? "\t" : new string(' ', this.TabSize - (column - 1) % Math.Max(1, this.TabSize));
                    }

                    return true;
                default:
                    return false;
            }

            this.MoveCaret(line, column, extend);
            return true;
        }

        internal void TypeChar(char c)
        {
            if (this.ReadOnly)
            {
                return;
            }

            if (this.choice != null && !LexemParser.IsWordChar(c))
            {
                this.CloseChoice(DialogResult.Cancel);
            }

            bool merge = this.typing && !this.HasSelection;
            this.Edit(() =>
            {
                if (!this.HasSelection && !this.InsertMode && this.caretColumn <= this.GetLineText(this.caretLine).Length)
                {
                    this.stream.Delete(this.caretLine, this.caretColumn, this.caretLine, this.caretColumn + 1);
                }

                this.ReplaceSelection(c.ToString());
            }, merge);
            this.typing = true;
        }

        /// <summary>
        /// Follows typed characters with the parameter prompt and the open completion list.
        /// </summary>
        internal void AfterTyping(char c)
        {
            if (c == '(')
            {
                this.ClosePrompt();
                this.GetDropper(out ILexem dropper, out ILexem before);
                var args = new ContextPromptUpdateEventArgs(dropper, before, new ContextPromptList());
                this.ContextPromptOpen?.Invoke(this, args);
                if (args.List.Count > 0)
                {
                    this.prompt = args;
                    this.edtCode.ShowPopupText(args.List.SelectedItem.DisplayText, this.caretLine, this.caretColumn);
                }
            }
            else if (c == ',' && this.prompt != null)
            {
                this.ContextPromptUpdate?.Invoke(this, this.prompt);
                this.edtCode.ShowPopupText(this.prompt.List.SelectedItem?.DisplayText, this.caretLine, this.caretColumn);
            }
            else if (c == ')')
            {
                this.ClosePrompt();
            }

            if (this.choice != null)
            {
                this.UpdateChoiceSelection();
            }
        }

        private void ClosePrompt()
        {
            if (this.prompt != null)
            {
                this.prompt = null;
                this.edtCode.ShowPopupText(null, 0, 0);
                this.ContextPromptClose?.Invoke(this, new ContextPromptCloseEventArgs());
            }
        }

        private void UpdateChoiceSelection()
        {
            string word = this.GetLineText(this.caretLine).Substring(this.GetCurrentWordColumn() - 1, Math.Max(0, Math.Min(this.caretColumn, this.GetLineText(this.caretLine).Length + 1) - this.GetCurrentWordColumn()));
            int index = this.choice.Items.FindIndex(i => i.Text.StartsWith(word, StringComparison.OrdinalIgnoreCase));
            this.choiceList.SelectedIndex = Math.Max(0, index);
        }

        private void CommitChoice()
        {
            if (this.choice == null || !(this.choiceList.SelectedItem is IContextChoiceItem item))
            {
                return;
            }

            var controller = this.choice;
            int start = this.GetCurrentWordColumn();
            this.SetSelection(start, this.caretLine, this.caretColumn, this.caretLine);
            this.SelectedText = item.Text;
            this.ContextChoiceItemSelected?.Invoke(controller, new ContextChoiceItemSelectedEventArgs(item));
            this.CloseChoice(DialogResult.OK);
        }

        private void CloseChoice(DialogResult result)
        {
            if (this.choice != null)
            {
                var controller = this.choice;
                this.choice = null;
                this.edtCode.Controls.Remove(this.choiceList);
                this.choiceList.Dispose();
                this.choiceList = null;
                this.ContextChoiceClose?.Invoke(controller, result);
            }
        }

        private void GetDropper(out ILexem dropper, out ILexem before)
        {
            dropper = null;
            before = null;
            var lexems = this.Parser.GetLine(this.caretLine).LineLexems;
            var left = lexems.LastOrDefault(l => l.Column + l.Length == this.caretColumn);
            if (left != null && !char.IsWhiteSpace(left.Text[0]) && !LexemParser.IsWordChar(left.Text[0]))
            {
                dropper = left;
                before = lexems.LastOrDefault(l => l.Column < left.Column && !char.IsWhiteSpace(l.Text[0]));
            }
        }

        private void SetCaretKeepingSelection(int line, int column)
        {
            this.stream.Normalize(ref line, ref column);
            if (this.HasSelection)
            {
                this.GetSelection(out int sl, out int sc, out int el, out int ec);
                if (line == el && column == ec)
                {
                    this.anchorLine = sl;
                    this.anchorColumn = sc;
                    this.SetCaret(line, column, false);
                    return;
                }

                if (line == sl && column == sc)
                {
                    this.anchorLine = el;
                    this.anchorColumn = ec;
                    this.SetCaret(line, column, false);
                    return;
                }
            }

            this.MoveCaret(line, column, false);
        }

        private void SetCaret(int line, int column, bool scroll)
        {
            bool hadSelection = this.HasSelection;
            bool moved = line != this.caretLine || column != this.caretColumn;
            this.caretLine = line;
            this.caretColumn = column;
            if (scroll)
            {
                this.edtCode?.EnsureVisible(line, column);
            }

            this.edtCode?.Invalidate();
            if (moved)
            {
                this.CursorPositionChanged?.Invoke(this, EventArgs.Empty);
            }

            if (moved && (hadSelection || this.HasSelection))
            {
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void PlaceCaret(int line, int column)
        {
            this.stream.Normalize(ref line, ref column);
            this.anchorLine = line;
            this.anchorColumn = column;
            this.caretLine = line;
            this.caretColumn = column;
        }

        private void ReplaceSelection(string text)
        {
            this.GetSelection(out int sl, out int sc, out int el, out int ec);
            this.stream.Delete(sl, sc, el, ec);
            this.stream.Insert(ref sl, ref sc, text);
            this.PlaceCaret(sl, sc);
        }

        /// <summary>
        /// Runs a change of the text: records the undo step, marks the text modified and raises the
        /// change events.
        /// </summary>
        private void Edit(Action change, bool mergeWithLast = false)
        {
            this.typing = false;
            if (!mergeWithLast || this.undoStack.Count == 0)
            {
                this.undoStack.Push(new Snapshot(this.stream.Text, this.caretLine, this.caretColumn));
            }

            this.redoStack.Clear();
            change();
            this.Changed();
            this.CanUndoRedoChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Restore(Stack<Snapshot> from, Stack<Snapshot> to)
        {
            if (from.Count == 0)
            {
                return;
            }

            to.Push(new Snapshot(this.stream.Text, this.caretLine, this.caretColumn));
            Snapshot snapshot = from.Pop();
            this.stream.Text = snapshot.Text;
            this.PlaceCaret(snapshot.Line, snapshot.Column);
            this.typing = false;
            this.Changed();
            this.CanUndoRedoChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Changed()
        {
            if (this.edtCode == null)
            {
                return;
            }

            this.edtCode.m_bModified = true;
            this.edtCode.UpdateScrollBars();
            this.edtCode.EnsureVisible(this.caretLine, this.caretColumn);
            this.edtCode.Invalidate();
            this.OnTextChanged(EventArgs.Empty);
            this.CursorPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Remeasure()
        {
            this.Parser.RemeasureLines();
            if (this.edtCode != null)
            {
                this.edtCode.UpdateScrollBars();
                this.edtCode.Invalidate();
            }
        }

        private SizeF MeasureCell()
        {
            Font font = this.language?[0].Font ?? this.Font;
            Size size = TextRenderer.MeasureText(new string('M', 10), font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
            return new SizeF(Math.Max(1f, size.Width / 10f), Math.Max(1f, size.Height));
        }

        private static int Compare(int line1, int column1, int line2, int column2) => line1 != line2 ? line1.CompareTo(line2) : column1.CompareTo(column2);

        private static Group FoundGroup(Match match)
        {
            for (int i = 1; i < match.Groups.Count; i++)
            {
                if (match.Groups[i].Success && !int.TryParse(match.Groups[i].Name, out _))
                {
                    return match.Groups[i];
                }
            }

            return match;
        }

        private static int MatchStart(Match match) => FoundGroup(match).Index;

        private static void ToPlace(string text, int index, out int line, out int column)
        {
            line = 1;
            int lineStart = 0;
            for (int i = 0; i < index && i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                    lineStart = i + 1;
                }
            }

            column = index - lineStart + 1;
        }

        internal class Range
        {
            public Range(int startLine, int startColumn, int endLine, int endColumn, Color color)
            {
                this.StartLine = startLine;
                this.StartColumn = startColumn;
                this.EndLine = endLine;
                this.EndColumn = endColumn;
                this.Color = color;
            }

            public int StartLine { get; }

            public int StartColumn { get; }

            public int EndLine { get; }

            public int EndColumn { get; }

            public Color Color { get; }

            public ISnippetFormat Format { get; set; }
        }

        private class Snapshot
        {
            public Snapshot(string text, int line, int column)
            {
                this.Text = text;
                this.Line = line;
                this.Column = column;
            }

            public string Text { get; }

            public int Line { get; }

            public int Column { get; }
        }

        private class ChoiceController : IContextChoiceController
        {
            public ChoiceController(ILexem dropper, ILexem lexemBeforeDropper)
            {
                this.Dropper = dropper;
                this.LexemBeforeDropper = lexemBeforeDropper;
            }

            public ILexem Dropper { get; }

            public ILexem LexemBeforeDropper { get; }

            public Size FormSize { get; set; }

            public ContextChoiceImages Images { get; } = new ContextChoiceImages();

            public ContextChoiceItems Items { get; } = new ContextChoiceItems();

            public bool UseAutocomplete { get; set; }
        }
    }
}
