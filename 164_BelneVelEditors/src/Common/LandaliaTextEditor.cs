using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Rendering;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Reflection;
using BelneVel.Editors.Clipboard;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Common.Commands;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Events;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Common.Reversing;
using BelneVel.Editors.Common.Sidebars.IconBar;
using BelneVel.Editors.Common.Snippets;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Events;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Base editor: derived editors add language behaviour by overriding the virtual hooks such as
    /// OnReparseNeeded, GetScope, GetWordParts, CompletionKeys, Comment and the Can*Override
    /// properties.
    /// </summary>
    public class LandaliaTextEditor : TextEditor, IServiceProvider, IDisposable, ICodeCompletion, ISelectionSource
    {
        #region Fields

        /// <summary>
        /// Keeps a Y position that was clamped to the document height just inside the last visual
        /// line, so GetVisualLineFromVisualTop still finds a line.
        /// </summary>
        protected const double Epsilon = 0.00000001;

        /// <summary>
        /// The extension including its dot (for example ".src" for "a.src", or an empty string when
        /// there is none); it is read once in the constructor and does not follow later FilePath
        /// changes.
        /// </summary>
        private readonly string documentType;

        /// <summary>
        /// One object serves as background renderer, line transformer and MarkerService, so markers
        /// added through the service are both painted and applied to line text.
        /// </summary>
        private readonly TextMarkerBackroundRenderer textMarkerBackgroundRenderer;
        /// <summary>
        /// Set by ShowCompletionWindow and reset to null by that window's Closed handler; while it
        /// is non-null, reparse ticks skip OnReparseNeeded and TextEntered skips the snippet hint.
        /// </summary>
        private LandaliaCompletionWindow completionWindow;

        private bool disposed;
        private string filePath;
        private int focusTries;
        private LandaliaFoldingStrategy foldingStrategy;
        /// <summary>
        /// Window opened through the public Show methods; while it is set, typed text only
        /// refilters it and normal completion is bypassed.
        /// </summary>
        private LandaliaCompletionWindow forcedCompletionWindow;
        private InsightWindow insightWindow;
        /// <summary>
        /// Starts at 0, so the first caret move onto any line counts as a line change.
        /// </summary>
        private int lastCaretLine;
        private MessageEvent messageEvent;
        private SubscriptionToken optionsChangedToken;
        private bool parseAfterCaretLineChanged;
        private Sidebar sidebar;
        private ITraceLogger traceLogger;
        #endregion

        #region Temporary

        /// <summary>
        /// Holds at most the seven most recent keys pressed while the editor is read-only;
        /// CheckForHackingReadonlyState trims it back to seven.
        /// </summary>
        private readonly Queue<Key> hack = new Queue<Key>(7);
        /// <summary>
        /// Its Tick handler is attached in SubscribeEvents, and its interval is recomputed from the
        /// document size on every restart.
        /// </summary>
        private readonly DispatcherTimer reparseTimer = new DispatcherTimer();
        /// <summary>
        /// Only read when OnFoldingStrategyChanged creates a new timer, so changing it takes effect
        /// on the next FoldingStrategy assignment.
        /// </summary>
        private TimeSpan foldingUpdateTime = TimeSpan.FromMilliseconds(500);
        private bool parserEnabled = true;

        #endregion

        /// <summary>
        /// Uses UnspecifiedEnvironment as the environment.
        /// </summary>
        public LandaliaTextEditor(string filePath)
            : this(filePath, new UnspecifiedEnvironment())
        {
        }

        public LandaliaTextEditor(
            string filePath,
            IEditorEnvironment environment)
        {
            // Created before anything else because LoadSnippetManager adds a provider to this
            // list.
            CompletionDataProviders = new List<ICompletionDataProvider>();

            this.filePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            EditorEnvironment = environment ?? throw new ArgumentNullException(nameof(environment));

            try
            {
                // Must be set before LoadContextActions, which asks the environment for providers
                // by DocumentType.
                documentType = Path.GetExtension(filePath);

                // Services go in first so that later steps and installed components can resolve
                // this editor and its collaborators through GetService.
                AddServices();

                OverwriteCommandBindings();

                LoadSnippetManager();

                // LoadOptions calls OnEditorOptionsChanged and the virtual
                // OnOptionsChangedOverride while the base constructor is still running, so a
                // derived override runs before the derived constructor body.
                LoadOptions();

                LoadContextActions();

                SubscribeEvents(true);

                TextArea.TextView.BackgroundRenderers.Add(new SelectionMatchRenderer());

                textMarkerBackgroundRenderer = new TextMarkerBackroundRenderer(this);
                TextArea.TextView.BackgroundRenderers.Add(textMarkerBackgroundRenderer);
                TextArea.TextView.LineTransformers.Add(textMarkerBackgroundRenderer);

                InitContextMenuHandler();
            }
            finally
            {
                // Runs even when a step throws, so loading never leaves the editor flagged as
                // modified; handlers attached later will not see this call.
                InvokeModifiedChanged(false);
            }
        }

        #region Events

        public event EventHandler<FilePathChangedEventArgs> FilePathChanged;

        public event EventHandler IsModifiedChanged;

        #endregion Events

        #region Properties

        public bool CanComment => !IsReadOnly && CanCommentOverride;

        public bool CanCut => !IsReadOnly;

        public bool CanDelete => !IsReadOnly;

        /// <summary>
        /// Formatting is offered when a derived editor overrides CanFormatOverride or when a
        /// Formatter has been assigned.
        /// </summary>
        public bool CanFormat => !IsReadOnly && (CanFormatOverride || Formatter != null);

        public bool CanInsertSnippet => !IsReadOnly && CanInsertSnippetOverride;

        public bool CanPaste => !IsReadOnly;

        public bool CanUncomment => !IsReadOnly && CanUncommentOverride;

        public IList<ICompletionDataProvider> CompletionDataProviders { get; }

        /// <summary>
        /// Returns a new empty list on each call by default, so the completion-key branch in
        /// Complete is only reachable when a derived editor overrides it.
        /// </summary>
        public virtual IList<char> CompletionKeys => new List<char>();

        public LandaliaCompletionWindow CompletionWindow => completionWindow;

        public IContextActionsRenderer ContextActionsRenderer { get; set; }

        public IContextMenuHandler ContextMenuHandler { get; set; }

        public string CurrentWord => DocumentUtilitites.GetWordUnderCaret(this, GetWordParts());

        public string DocumentType => documentType;

        public IEditorEnvironment EditorEnvironment { get; set; }

        public string FilePath
        {
            get => filePath;
            set
            {
                // An unchanged path raises nothing.
                if (filePath == value) return;

                var oldPath = filePath;

                filePath = value;

                // The hook runs before the public event, so markers are already cleared when
                // FilePathChanged subscribers see the new path.
                OnFilePathChanged(oldPath, filePath);

                RaiseFilePathChanged(new FilePathChangedEventArgs(oldPath, filePath));
            }
        }

        public LandaliaFoldingStrategy FoldingStrategy
        {
            get => foldingStrategy;
            set
            {
                // Reassigning the same strategy keeps the current timer and folding manager.
                if (ReferenceEquals(value, foldingStrategy)) return;

                // The old timer is detached and stopped before the manager is replaced, so no tick
                // can update foldings against a manager that is being uninstalled.
                if (FoldingUpdateTimer != null)
                {
                    FoldingUpdateTimer.Tick -= FoldingUpdateTimerTick;
                    FoldingUpdateTimer.Stop();
                }

                if (FoldingManager != null)
                {
                    LandaliaFoldingManager.Uninstall(FoldingManager);
                }

                foldingStrategy = value;

                // A manager is installed and a new timer started even when the new value is null;
                // the timer's ticks then do nothing because FoldingUpdateTimerTick checks for a
                // strategy.
                LandaliaFoldingManager.Install(TextArea);

                OnFoldingStrategyChanged();
            }
        }

        public TimeSpan FoldingUpdateTime
        {
            get => foldingUpdateTime;
            set => foldingUpdateTime = value;
        }

        public DispatcherTimer FoldingUpdateTimer
        {
            get;
            set;
        }

        public virtual bool FoldsClosedByDefault
        {
            get;
            set;
        }


        public IDocumentFormatter Formatter { get; set; }

        public bool HasFolds
        {
            get
            {
                if (FoldingManager != null && FoldingManager.AllFoldings.Any()) return true;
                return false;
            }
        }

        /// <summary>
        /// Cleared on every document change; a derived parser sets it, and once it is true the next
        /// reparse tick stops the timer.
        /// </summary>
        public bool LastChangeWasParsed
        {
            get;
            protected set;
        }

        public ITextMarkerService MarkerService => textMarkerBackgroundRenderer;

        /// <summary>
        /// When true, reparsing is triggered by the caret moving to another line instead of by each
        /// edit, since OnDocumentChanged only restarts the timer when this is false.
        /// </summary>
        public bool ParseAfterCaretLineChanged
        {
            get => parseAfterCaretLineChanged;
            set
            {
                if (value)
                {
                    TextArea.Caret.PositionChanged += CaretPositionChanged;
                }
                else
                {
                    TextArea.Caret.PositionChanged -= CaretPositionChanged;
                }

                parseAfterCaretLineChanged = value;
            }
        }

        /// <summary>
        /// Enabling starts the reparse timer even without a pending edit; the tick then returns
        /// early if the last change was already parsed.
        /// </summary>
        public bool ParserEnabled
        {
            get => parserEnabled;

            set
            {
                // ReSharper disable once RedundantPropertyDefaultValue
                parserEnabled = value;

                if (value)
                {
                    reparseTimer.Start();
                }
                else
                {
                    reparseTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Resolved from the TextArea services on first access and cached; Dispose disposes and
        /// forgets it.
        /// </summary>
        public ISidebar Sidebar => sidebar ?? (sidebar = TextArea.GetService(typeof(Sidebar)) as Sidebar);

        public bool SmartFiltering { get; set; }

        public ISnippetManager SnippetManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Created on first use for the runtime type, so derived editors log under their own type.
        /// </summary>
        public ITraceLogger TraceLogger => traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType()));

        public bool UseCodeCompletion { get; set; }

        public bool UseEnterToComplete { get; set; }

        public bool UseSpaceToComplete { get; set; }

        protected virtual bool CanCommentOverride => false;

        protected virtual bool CanFormatOverride => false;

        protected virtual bool CanInsertSnippetOverride
        {
            get
            {
                if (SnippetManager == null) return false;

                // Snippets are offered only when the snippet manager reports snippets for this
                // file's extension.
                return DocumentType != null && SnippetManager.HasSnippetsForExtension(documentType);
            }
        }

        protected virtual bool CanUncommentOverride => false;

        protected virtual IEnumerable<string> ContextMenuNames
        {
            get
            {
                yield return "BelneVel.TextEditor";

                // Extensions compare case-insensitively, so ".SRC" yields both
                // "BelneVel.TextEditor" and "BelneVel.KrlEditor" and the handler can merge both
                // menus.
                if (DocumentType.Equals(".xml", StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return "BelneVel.XmlEditor";
                }

                if (DocumentType.Equals(".src", StringComparison.InvariantCultureIgnoreCase)
                    || DocumentType.Equals(".dat", StringComparison.InvariantCultureIgnoreCase)
                    || DocumentType.Equals(".sub", StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return "BelneVel.KrlEditor";
                }
            }
        }

        protected EditorOptions EditorOptions
        {
            get;
            private set;
        }

        /// <summary>
        /// Looked up on each access; it is null while no LandaliaFoldingManager service is
        /// registered.
        /// </summary>
        protected LandaliaFoldingManager FoldingManager => this.GetService<LandaliaFoldingManager>();

        protected MessageEvent MessageEvent => messageEvent ?? (messageEvent = EditorEvents.GetEvent<MessageEvent>());

        #endregion Properties

        #region Methods

        public virtual void Closed()
        {
        }

        public virtual void CloseToolTips()
        {
        }

        public void CollapseAllFoldings()
        {
            // Returns quietly when no folding manager is registered; otherwise every folding,
            // nested ones included, is folded.
            var foldingManager = this.GetService<LandaliaFoldingManager>();

            if (foldingManager == null) return;

            foreach (var section in foldingManager.AllFoldings)
            {
                section.IsFolded = true;
            }
        }

        public virtual void Comment()
        {
            // Derived editors that report CanComment as true must override this.
            throw new NotImplementedException("Only derived types can support this feature !");
        }

        /// <summary>
        /// A RoutedCommand executed with a null target acts on the element that has keyboard focus,
        /// so this and the other AvalonEditCommands wrappers only affect this editor while it is
        /// focused.
        /// </summary>
        public void ConvertSpacesToTabs()
        {
            AvalonEditCommands.ConvertSpacesToTabs.Execute(null, null);
        }

        public void ConvertTabsToSpaces() => AvalonEditCommands.ConvertTabsToSpaces.Execute(null, null);

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this only stops finalization of a derived
            // finalizer.
            GC.SuppressFinalize(this);
        }

        public void EnsureFocused()
        {
            // we have a deliberate try to focus !
            if (TextArea.Focus()) return;

            // Used when the first focus attempt fails, for example before the control is loaded;
            // the handler stops and restarts the timer on each elapse, so retries never overlap.
            var focusTimer = new Timer(200) { AutoReset = true };
            focusTries = 0;

            focusTimer.Elapsed += OnFocusTimerElapsed;
            focusTimer.Start();
        }

        public void ExpandAllFoldings()
        {
            var foldingManager = this.GetService<LandaliaFoldingManager>();

            if (foldingManager == null) return;

            foreach (var section in foldingManager.AllFoldings)
            {
                section.IsFolded = false;
            }
        }

        public virtual void Format()
        {
            Formatter?.Format(Document, FilePath);
        }

        public SelectionInfo GetSelectionInfo()
        {
            var selection = TextArea.Selection;

            // With no selection the caret line serves as a one-line range.
            if (selection.IsEmpty)
            {
                return new SelectionInfo
                {
                    StartLine = TextArea.Caret.Line,
                    EndLine = TextArea.Caret.Line,
                    IsMultiline = false
                };
            }

            var start = selection.StartPosition.Line;
            var end = selection.EndPosition.Line;

            // Min and Max are used because a selection made backwards has its start after its end.
            return new SelectionInfo
            {
                StartLine = Math.Min(start, end),
                EndLine = Math.Max(start, end),
                IsMultiline = selection.IsMultiline
            };
        }

        public virtual object GetService(Type type)
        {
            // Resolves through the TextArea, which reaches the TextView services registered in
            // AddServices.
            return TextArea.GetService(type);
        }

        public virtual IRefactoringContext GetRefactoringContext()
        {
            return new RefactoringContext(
                 TextArea,
                 TextArea.Caret.Line,
                 TextArea.Caret.Column,
                 FilePath,
                 CurrentWord);
        }

        public virtual T GetService<T>()
            where T : class
        {
            return GetService(typeof(T)) as T;
        }

        public string GetText()
        {
            // Off the UI thread the text is read synchronously on the dispatcher thread, because
            // WPF properties cannot be read from other threads.
            if (Dispatcher.CheckAccess()) return Text;

            return Dispatcher.Invoke(() => Text);
        }

        public virtual char[] GetWordParts()
        {
            return new char[0];
        }

        public void IndentSelection() => AvalonEditCommands.IndentSelection.Execute(null, null);

        public void InvokeModifiedChanged(bool isNowModified)
        {
            // The handler is captured once, so the same subscriber list is used whichever thread
            // path runs.
            var modifiedChanged = IsModifiedChanged;

            if (Dispatcher.CheckAccess())
            {
                IsModified = isNowModified;

                modifiedChanged?.Invoke(this, new EventArgs());

                return;
            }

            // Off the UI thread both the flag update and the event run synchronously on the
            // dispatcher thread, in that order, so subscribers always see the new IsModified
            // value.
            Dispatcher.Invoke(() =>
            {
                IsModified = isNowModified;
            });

            if (modifiedChanged != null)
            {
                Dispatcher.Invoke(modifiedChanged, this, EventArgs.Empty);
            }
        }

        public void NotifyContentPersistent()
        {
            if (Dispatcher.CheckAccess())
            {
                // ReSharper disable once RedundantPropertyDefaultValue
                IsModified = false;
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    // ReSharper disable once RedundantPropertyDefaultValue
                    IsModified = false;
                });
            }

            // Raises IsModifiedChanged after the flag has been cleared, so listeners such as dirty
            // markers update after a save.
            InvokeModifiedChanged(false);
        }

        public virtual void OnActivated()
        {
            TraceLogger.Debug("[LandaliaTextEditor] OnActivated: {0}", FilePath);

            // Context actions are only enabled in editable mode; OnDeactivate disables them
            // unconditionally.
            if (ContextActionsRenderer != null && !IsReadOnly)
            {
                ContextActionsRenderer.Enable();
            }
        }

        public virtual void OnDeactivate()
        {
            TraceLogger.Debug("[LandaliaTextEditor] OnDeactivate: {0}", FilePath);

            ContextActionsRenderer?.Disable();
        }

        public void Remove(int offset, int length)
        {
            // In read-only mode the call is ignored without any error.
            if (IsReadOnly)
            {
                return;
            }

            Document.Remove(offset, length);
        }

        public void RemoveIndent()
        {
            // With a selection only the lines it touches are trimmed; with none, every line of the
            // document is.
            var lines = !TextArea.Selection.IsEmpty ? GetSelectedLines() : Document.Lines;

            // The lazy line sequence is fully read before the document changes.
            var documentLines = lines.ToList();
            try
            {
                // BeginUpdate and EndUpdate group all replacements into a single undo step and a
                // single change notification.
                Document.BeginUpdate();

                foreach (var line in documentLines)
                {
                    // A line segment excludes its terminator, so only leading spaces and tabs go
                    // and line breaks stay; for example "\t  x = 1" becomes "x = 1".
                    var text = Document.GetText(line).TrimStart(' ', '\t');
                    Document.Replace(line, text);
                }
            }
            finally
            {
                Document.EndUpdate();
            }
        }

        public void RemoveLeadingWhitespace() => AvalonEditCommands.RemoveLeadingWhitespace.Execute(null, null);

        public virtual void Reparse()
        {
        }

        /// <summary>
        /// Line and column use the document's 1-based numbering; any failure, such as a position
        /// past the end, returns false instead of throwing.
        /// </summary>
        public virtual bool Replace(int line, int column, int length, string text)
        {
            try
            {
                var offset = Document.GetOffset(line, column);

                Document.Replace(offset, length, text);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same position rules as Replace; an out-of-range position returns false and leaves the
        /// selection unchanged.
        /// </summary>
        public virtual bool Select(int line, int column, int length)
        {
            try
            {
                var offset = Document.GetOffset(line, column);

                Select(offset, length);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void SetText(string text)
        {
            if (Dispatcher.CheckAccess())
            {
                Text = text;

                return;
            }

            // Marshalled synchronously so the text is set before the call returns.
            Dispatcher.Invoke(() => Text = text);
        }

        public void Show(IEnumerable<ICompletionData> dataToShow)
        {
            // Materialized once so the sequence is enumerated a single time and can be sorted.
            var data = dataToShow.ToList();

            // Nothing opens for an empty sequence, and an already open completion window stays
            // open.
            if (data.Count <= 0)
            {
                return;
            }

            completionWindow?.Close();

            // Ordinal sorting puts uppercase before lowercase, so "Zeta" comes before "alpha".
            data.Sort((data1, data2) => string.CompareOrdinal(data1.Content.ToString(), data2.Content.ToString()));

            // Unlike ShowCompletionWindow, this window stays open when the caret reaches the start
            // of the completed word.
            var window = new LandaliaCompletionWindow(this)
            {
                CloseWhenCaretAtBeginning = false,
                UseSpaceToComplete = UseSpaceToComplete,
                UseEnterToComplete = UseEnterToComplete,
                SmartFiltering = SmartFiltering
            };

            foreach (var d in data)
            {
                window.CompletionList.CompletionData.Add(d);
            }

            window.BorderThickness = new Thickness(0);

            Show(window);
        }

        public void Show(LandaliaCompletionWindow window)
        {
            // Closing the previous forced window can fail if it is already closing; the failure is
            // only traced and the field is cleared regardless.
            if (forcedCompletionWindow != null)
            {
                try
                {
                    forcedCompletionWindow.Close();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                finally
                {
                    forcedCompletionWindow = null;
                }
            }

            forcedCompletionWindow = window;
            // Clears the field when the window closes, so TextEntered goes back to normal
            // completion.
            window.Closed += (a, b) =>
            {
                forcedCompletionWindow = null;
                TraceLog.Debug("Closed forced CodeCompletion window");
            };

            window.Show();
        }

        public virtual void ShowSnippets()
        {
            if (SnippetManager == null) return;

            var window = new LandaliaCompletionWindow(this)
            {
                CloseAutomatically = true,
                CloseWhenCaretAtBeginning = true,
                UseSpaceToComplete = UseSpaceToComplete,
                UseEnterToComplete = UseEnterToComplete
            };

            // The list is filled only with snippet entries for this file's extension.
            window.CompletionList.CompletionData.Clear();

            foreach (var snippet in SnippetManager.GetCompletionDataForExtension(documentType))
            {
                window.CompletionList.CompletionData.Add(snippet);
            }

            // The window is shown only if at least one snippet exists; otherwise it is dropped
            // without ever appearing.
            if (window.CompletionList.CompletionData.Count > 0)
            {
                window.Show();
                // The handler only unsubscribes itself; this window is not stored in
                // completionWindow, so it does not pause reparsing.
                window.Closed += CompletionWindowOnClosed;

                window.CompletionList.SelectItem(string.Empty);
            }
        }

        public void ToLowerCase() => AvalonEditCommands.ConvertToLowercase.Execute(null, null);

        public void ToTitleCase() => AvalonEditCommands.ConvertToTitleCase.Execute(null, null);

        public void ToUpperCase() => AvalonEditCommands.ConvertToUppercase.Execute(null, null);

        public virtual void Uncomment()
        {
        }

        /// <summary>
        /// Example with "A\nB\nC" and the caret on A: the moved segment is "A" (0..1) and the next
        /// section "B\n" (2..4); removing it gives "A\nC" and inserting "B\n" at 0 gives "B\nA\nC".
        /// </summary>
        public void MoveSelectionDown()
        {
            Document.BeginUpdate();
            try
            {
                var segment = GetSegmentToMove();
                var nextSegment = GetNextSection(segment);
                // The early return still runs EndUpdate through the finally block.
                if (nextSegment == null) return;

                // When the next section is the last line, the moved segment's line has a line
                // after it, so its terminator exists and is borrowed below.
                var terminator = DocumentUtilitites.GetLineTerminatorOrNull(Document, Document.GetLineByOffset(segment.EndOffset).LineNumber);

                // A last line has no terminator, so one is appended to keep it a separate line
                // once it moves up; for "A\nB" this gives "B\n", then "A\n", then "B\nA\n".
                var all = Document.GetText(nextSegment) + (nextSegment.ContainsLastLine ? terminator : String.Empty);

                Document.Remove(nextSegment);
                Document.Insert(segment.Offset, all);

                if (nextSegment.ContainsLastLine)
                {
                    // Drops the surplus terminator now at the end, so "B\nA\n" becomes "B\nA" and
                    // the document gains no empty last line.
                    Document.Remove(Document.TextLength - terminator.Length, terminator.Length);
                }

                if (nextSegment.IsFolded)
                {
                    // Moving the text discards the folded state, so foldings are rebuilt and the
                    // block at its new place is folded again.
                    RestoreFoldingsAtOffset(segment.Offset);
                }
            }
            finally
            {
                Document.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds all foldings from the strategy, then folds the outermost folding that starts or
        /// ends on the line at the offset, whatever its current state; a FoldingStrategy is
        /// required.
        /// </summary>
        private void RestoreFoldingsAtOffset(int offset)
        {
            FoldingStrategy.UpdateFoldings(FoldingManager, Document);

            var movedLine = Document.GetLineByOffset(offset);
            if (GetOuterMostFolding(movedLine, false) is LandaliaFoldingSection outermost)
            {
                // if the outermost folding is not folded, manually fold it !
                outermost.IsFolded = true;
            }
        }

        /// <summary>
        /// Widens a segment to whole lines; for example a segment from offset 3 to 8 whose lines
        /// span 0 to 10 becomes 0..10, plus the last line's delimiter length when
        /// includeLineTerminator is set.
        /// </summary>
        private ISegment GetFullLineSegment(ISegment partialSegment, bool includeLineTerminator)
        {
            var startOffset = Document.GetLineByOffset(partialSegment.Offset).Offset;

            var endLine = Document.GetLineByOffset(partialSegment.EndOffset);
            var endOffset = endLine.EndOffset;

            if (includeLineTerminator)
            {
                endOffset += endLine.DelimiterLength;
            }

            return new TextSegment { StartOffset = startOffset, EndOffset = endOffset };
        }

        /// <summary>
        /// Returns the whole block when the next line begins or ends a folded folding, else just
        /// the next line; either way its terminator is included, and null means the segment already
        /// ends on the last line.
        /// </summary>
        private ISwapSegment GetNextSection(ISwapSegment segment)
        {
            // next line !
            var line = Document.GetLineByOffset(segment.EndOffset).NextLine;

            if (line == null) return null;

            // folding on next line !
            var folding = GetOuterMostFolding(line, true);
            if (folding != null)
            {
                var lastLine = Document.GetLineByOffset(folding.EndOffset);

                // Length covers the folding and the terminator of its last line; a zero-length
                // terminator marks the block as reaching the document end.
                return new SwapSegment
                {
                    StartOffset = folding.Offset,
                    Length = folding.Length + (lastLine.DelimiterLength),
                    FoldingLength = folding.Length,
                    ContainsLastLine = lastLine.DelimiterLength == 0,
                };
            }

            return new SwapSegment
            {
                StartOffset = line.Offset,
                Length = line.Length + line.DelimiterLength,
                ContainsLastLine = line.DelimiterLength == 0,
                FoldingLength = 0
            };
        }

        private ISegment GetOuterMostFolding(DocumentLine line, bool foldedOnly)
        {
            return GetOuterMostFolding(line.LineNumber, foldedOnly);
        }

        /// <summary>
        /// Scans every folding, or only folded ones when foldedOnly is set, that starts or ends on
        /// the given 1-based line; a folding taken on its start line skips the end-line check, and
        /// null means none matches.
        /// </summary>
        private ISegment GetOuterMostFolding(int line, bool foldedOnly)
        {
            ISegment outmost = null;

            // folding: startline, endline

            // any folding on that line ?
            foreach (var folding in FoldingManager.AllFoldings)
            {
                if (foldedOnly && !folding.IsFolded) continue;

                var startLine = Document.GetLineByOffset(folding.StartOffset);

                if (line == startLine.LineNumber)
                {
                    // On a start-line match the candidate is replaced when it starts at or before
                    // this folding's start offset.
                    if (outmost == null || outmost.Offset <= folding.StartOffset)
                    {
                        outmost = folding;
                        continue;
                    }
                }

                var endLine = Document.GetLineByOffset(folding.EndOffset);
                if (line == endLine.LineNumber)
                {
                    // On an end-line match the candidate is replaced when it ends at or before
                    // this folding's end offset.
                    if (outmost == null || outmost.EndOffset <= folding.EndOffset)
                    {
                        outmost = folding;
                    }
                }
            }

            return outmost;
        }

        /// <summary>
        /// Mirrors GetNextSection for the line above; ContainsLastLine is always false because the
        /// section lies above the moved segment.
        /// </summary>
        private ISwapSegment GetPreviousSection(ISwapSegment segment)
        {
            // previous line !
            var line = Document.GetLineByOffset(segment.Offset).PreviousLine;

            if (line == null) return null;

            // folding on previous line !
            var folding = GetOuterMostFolding(line, true);
            if (folding != null)
            {
                var lastLine = Document.GetLineByOffset(folding.EndOffset);

                return new SwapSegment
                {
                    StartOffset = folding.Offset,
                    Length = folding.Length + (lastLine.DelimiterLength),
                    FoldingLength = folding.Length,
                    ContainsLastLine = false,
                };
            }

            return new SwapSegment
            {
                StartOffset = line.Offset,
                Length = line.Length + line.DelimiterLength,
                ContainsLastLine = false,
            };
        }

        private DocumentLine GetLastLine(ISegment folding)
        {
            return Document.GetLineByOffset(folding.EndOffset);
        }

        /// <summary>
        /// A multi-line selection moves all the lines it touches; otherwise the caret line moves,
        /// or the folded block starting or ending on it; the returned range never includes the last
        /// line's terminator.
        /// </summary>
        private ISwapSegment GetSegmentToMove()
        {
            var selection = TextArea.Selection;

            // multiple selection
            if (selection.IsMultiline)
            {
                // Any multi-line selection, even a partial one, is widened to whole lines.
                var segment = GetFullLineSegment(selection.SurroundingSegment, false);
                return new SwapSegment
                {
                    StartOffset = segment.Offset,
                    EndOffset = segment.EndOffset,
                    ContainsLastLine = GetLastLine(segment).DelimiterLength == 0
                };
            }

            var line = Document.GetLineByOffset(CaretOffset);
            var folding = GetOuterMostFolding(line, true);

            var toCut = folding ?? line;

            var movedSegment = GetFullLineSegment(toCut, false);

            return new SwapSegment
            {
                StartOffset = movedSegment.Offset,
                EndOffset = movedSegment.EndOffset,
                FoldingLength = folding?.Length ?? 0,
                ContainsLastLine = GetLastLine(movedSegment).DelimiterLength == 0
            };
        }

        /// <summary>
        /// Example with "A\nB\nC" and the caret on B: the previous section "A\n" is inserted after
        /// B's terminator at offset 4, giving "A\nB\nA\nC", and removing offsets 0..2 leaves
        /// "B\nA\nC".
        /// </summary>
        public void MoveSelectionUp()
        {
            Document.BeginUpdate();
            try
            {
                var segment = GetSegmentToMove();
                var previousSegment = GetPreviousSection(segment);
                if (previousSegment == null) return;

                var terminator = DocumentUtilitites.GetLineTerminator(Document, Document.GetLineByOffset(previousSegment.EndOffset).LineNumber);

                var text = Document.GetText(previousSegment);

                // When the moved segment is the last line, the terminator moves to the front:
                // "A\n" becomes "A" with a leading "\n", so "A\nB" turns into "A\nB\nA" and then
                // "B\nA".
                if (segment.ContainsLastLine)
                {
                    text = terminator + text;
                    text = text.Substring(0, text.Length - terminator.Length);
                }

                var terminatorSize = terminator.Length;

                // Inserts after the moved segment's terminator, or directly at the document end
                // when there is none.
                var insertPoint = segment.EndOffset + (segment.ContainsLastLine ? 0 : terminatorSize);

                // Inserting below before removing above keeps insertPoint valid, because the
                // removed text lies before it.
                Document.Insert(insertPoint, text);

                if (previousSegment.IsFolded)
                {
                    // Foldings are restored before the removal, while insertPoint still points at
                    // the inserted block.
                    RestoreFoldingsAtOffset(insertPoint);
                }

                Document.Remove(previousSegment);
            }
            finally
            {
                Document.EndUpdate();
            }
        }
        /// <summary>
        /// Inserts the reversed clipboard text at the caret only when the environment provides a
        /// clipboard manager and the reversal reports Reversed; at caret offset 0 nothing is
        /// inserted.
        /// </summary>
        public void PasteReversed()
        {
            Document.BeginUpdate();
            try
            {
                var clipboardProvider = EditorEnvironment as IClipboardProvider;
                if (clipboardProvider?.ClipboardManager == null) return;

                var text = clipboardProvider.ClipboardManager.Get(DataFormats.UnicodeText) as string;

                var reversing = new MotionPathReversing();
                var reverse = reversing.ReverseText(text);
                if (reversing.ReversingState != ReversingState.Reversed) return;

                if (CaretOffset > 0)
                {
                    Document.Insert(CaretOffset, reverse);
                }
            }
            finally
            {
                Document.EndUpdate();
            }
        }
        #endregion Methods

        #region Internal -----------------------------------------------------

        /// <summary>
        /// Runs once per process before the first editor exists: it registers a "Json" definition
        /// built from AvalonEdit's embedded JavaScript mode for .opcj and .json, then the Cnc
        /// definition; errors are ignored so editor construction still succeeds.
        /// </summary>
        static LandaliaTextEditor()
        {
            try
            {
                var assembly = Assembly.GetAssembly(typeof(TextEditor));
                using (
                           var stream =
                           assembly.GetManifestResourceStream(
                               "ICSharpCode.AvalonEdit.Highlighting.Resources.JavaScript-Mode.xshd"))
                {
                    // A missing resource skips Json registration and also skips the Cnc
                    // registration below.
                    if (stream == null) return;

                    using (var reader = new XmlTextReader(stream))
                    {
                        var highlightingDefinition =
                            HighlightingLoader.Load(reader, HighlightingManager.Instance);

                        HighlightingManager.Instance.RegisterHighlighting("Json",
                            new[] { ".opcj", ".json" }, highlightingDefinition);
                    }
                }
                LoadDefaultHighlighting(".nc", "Cnc.xshd");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does nothing when the extension already has a definition; otherwise the resource is read
        /// twice, once as raw XSHD to get its name and extensions and once to build the definition,
        /// because an XmlReader is forward-only.
        /// </summary>
        protected static void LoadDefaultHighlighting(string extension, string resourceFileName)
        {
            if (HighlightingManager.Instance.GetDefinitionByExtension(extension) != null)
                return;

            using (var reader = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(KrlEditor).Assembly, resourceFileName)))
            {
                XmlTextReader reader2 = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(KrlEditor).Assembly, resourceFileName));
                XshdSyntaxDefinition xshd = HighlightingLoader.LoadXshd(reader);
                IHighlightingDefinition highlightDef;
                highlightDef = HighlightingLoader.Load(reader2, HighlightingManager.Instance);
                // Registration uses the XSHD's own name and extension list, not the extension
                // argument, and is skipped when that name is already registered.
                if (HighlightingManager.Instance.GetDefinition(xshd.Name) == null)
                {
                    HighlightingManager.Instance.RegisterHighlighting(xshd.Name, xshd.Extensions.ToArray(), highlightDef);
                }
            }
        }

        protected void Dispose(bool disposing)
        {
            // A second call does nothing; even a call with disposing false marks the editor
            // disposed.
            if (!disposed)
            {
                if (disposing)
                {
                    // Unsubscribing first stops edits, keys and ticks from reaching handlers while
                    // the rest is torn down.
                    SubscribeEvents(false);

                    reparseTimer.Stop();

                    textMarkerBackgroundRenderer?.ClearAllMarkers();

                    foreach (VisualLineElementGenerator generator in TextArea.TextView.ElementGenerators)
                    {
                        if (generator is IDisposable disposableGenerator)
                        {
                            disposableGenerator.Dispose();
                        }
                    }

                    if (sidebar != null)
                    {
                        sidebar.Dispose();
                        sidebar = null;
                    }

                    foreach (var renderer in TextArea.TextView.BackgroundRenderers)
                    {
                        (renderer as IDisposable)?.Dispose();
                    }

                    // Cleared after disposal, so a repaint no longer reaches disposed renderers.
                    TextArea.TextView.BackgroundRenderers.Clear();

                    if (FoldingUpdateTimer != null)
                    {
                        FoldingUpdateTimer.Tick -= FoldingUpdateTimerTick;
                        FoldingUpdateTimer.Stop();
                        FoldingUpdateTimer = null;
                    }

                    ContextActionsRenderer.Dispose();
                    ContextMenuHandler = null;

                    DisposedOverride();
                }
            }

            disposed = true;
        }

        protected virtual void DisposedOverride()
        {
        }

        /// <summary>
        /// Also used by the FoldingStrategy setter and Dispose to detach; it does nothing while the
        /// strategy or the manager is missing.
        /// </summary>
        protected void FoldingUpdateTimerTick(object sender, EventArgs e)
        {
            if (FoldingStrategy != null && FoldingManager != null)
            {
                FoldingStrategy.UpdateFoldings(FoldingManager, Document);
            }
        }

        protected virtual CompletionScope GetScope()
        {
            return CompletionScope.NotSpecified;
        }

        /// <summary>
        /// Provides the editor's own automation peer for UI automation clients.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new LandaliaTextEditorAutomationPeer(this);
        }

        /// <summary>
        /// Detaches itself so it runs once; an override that skips the base call leaves the handler
        /// attached.
        /// </summary>
        protected virtual void OnEditorLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnEditorLoaded;
        }

        protected virtual void OnFilePathChanged(string oldPath, string newPath)
        {
            MarkerService?.ClearAllMarkers();
        }

        /// <summary>
        /// Builds a fresh timer on each strategy change, using the FoldingUpdateTime value at that
        /// moment.
        /// </summary>
        protected virtual void OnFoldingStrategyChanged()
        {
            FoldingUpdateTimer = new DispatcherTimer
            {
                Interval = FoldingUpdateTime
            };

            FoldingUpdateTimer.Tick += FoldingUpdateTimerTick;
            FoldingUpdateTimer.Start();
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Moving the caret to the click point first lets context actions and menu commands
            // apply to the clicked text rather than the old caret.
            SetCaretOffsetToMousePosition(e);

            CloseToolTips();

            // The base handler is not called; the context menu handler decides which menus open
            // for this file type.
            ContextMenuHandler.OpenContextMenu(ContextMenu, e, ContextMenuNames.ToArray());
        }

        protected virtual void OnOptionsChangedOverride(EditorOptions options)
        {
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Pairs with OnPreviewKeyDown, which turns virtual space on when left Alt is pressed,
            // so it stays on only during an Alt mouse gesture.
            if (Keyboard.IsKeyUp(Key.LeftAlt))
            {
                Options.EnableVirtualSpace = false;
            }

            base.OnPreviewMouseDown(e);
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // With Ctrl held the wheel zooms instead of scrolling; size steps by 1 and stays
            // between 5 and 61, for example 60 becomes 61 and 6 becomes 5.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Delta > 0 && FontSize <= 60)
                {
                    FontSize += 1;
                }
                else if (e.Delta < 0 && FontSize >= 6)
                {
                    FontSize -= 1;
                }

                e.Handled = true;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Toggling read-only swaps between the faint lock image and the normal background.
            if (e.Property == IsReadOnlyProperty)
            {
                RefreshBackgroundBrush();
            }
        }

        /// <summary>
        /// The base stops the timer; overrides parse and should set LastChangeWasParsed, otherwise
        /// the timer keeps ticking.
        /// </summary>
        protected virtual void OnReparseNeeded()
        {
            reparseTimer.Stop();
        }

        protected void PostClear()
        {
            var args = new MessageWindowEventArgs { Clear = true, FilePath = FilePath };

            if (Dispatcher.CheckAccess())
            {
                MessageEvent.Publish(args);
                return;
            }

            // Off the UI thread the event is published synchronously on the dispatcher thread.
            Dispatcher.Invoke(new Action<MessageWindowEventArgs>(MessageEvent.Publish), args);
        }

        /// <summary>
        /// The defaults -1, -1 and 0 carry the message without a location in the file.
        /// </summary>
        protected void PostError(string message, int line = -1, int column = -1, int length = 0)
        {
            var args = new MessageWindowEventArgs(message, FilePath, line, column, length)
            {
                MessageType = MessageEventType.Error
            };

            if (Dispatcher.CheckAccess())
            {
                MessageEvent.Publish(args);
                return;
            }

            Dispatcher.Invoke(new Action<MessageWindowEventArgs>(MessageEvent.Publish), args);
        }

        protected void PostInfo(string message, int line = -1, int column = -1, int length = 0)
        {
            var args = new MessageWindowEventArgs(message, FilePath, line, column, length)
            {
                MessageType = MessageEventType.Info
            };

            if (Dispatcher.CheckAccess())
            {
                MessageEvent.Publish(args);
                return;
            }

            Dispatcher.Invoke(new Action<MessageWindowEventArgs>(MessageEvent.Publish), args);
        }

        protected void PostWarning(string message, int line = -1, int column = -1, int length = 0)
        {
            var args = new MessageWindowEventArgs(message, FilePath, line, column, length)
            {
                MessageType = MessageEventType.Warning
            };

            if (Dispatcher.CheckAccess())
            {
                MessageEvent.Publish(args);
                return;
            }

            Dispatcher.Invoke(new Action<MessageWindowEventArgs>(MessageEvent.Publish), args);
        }

        internal static void PasteText(
            [JetBrains.Annotations.NotNull] TextArea textArea,
            [JetBrains.Annotations.NotNull] string text,
            bool isWholeLine,
            bool isRectangular)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException(nameof(textArea));
            }

            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            // The pasted text takes the newline style used at the caret line, so mixed line
            // endings are not brought in.
            text = TextUtilities.NormalizeNewLines(
                    text,
                    TextUtilities.GetNewLineFromDocument(
                            textArea.Document,
                            textArea.Caret.Line));

            // A whole-line paste goes in at the start of the caret line, and only when the
            // read-only section provider allows it; the selection is left as it is.
            if (isWholeLine)
            {
                var start = textArea.Document.GetLineByNumber(textArea.Caret.Line);
                if (textArea.ReadOnlySectionProvider.CanInsert(start.Offset))
                {
                    textArea.Document.Insert(start.Offset, text);
                }
            }
            else
            {
                // A rectangular paste is attempted only with an empty, non-rectangular selection;
                // if it fails, the text replaces the selection like a normal paste.
                var notSuitableForRectangularPaste = textArea.Selection.IsEmpty
                                                     && !(textArea.Selection
                                                          is RectangleSelection);

                if (isRectangular && notSuitableForRectangularPaste)
                {
                    if (!RectangleSelection.PerformRectangularPaste(
                            textArea,
                            textArea.Caret.Position,
                            text,
                            false))
                    {
                        textArea.Selection.ReplaceSelectionWithText(text);
                    }
                }
                else
                {
                    textArea.Selection.ReplaceSelectionWithText(text);
                }
            }

            textArea.Caret.BringCaretToView();
        }

        internal IList<CommandBinding> OverwriteCommandBindings(
            [JetBrains.Annotations.NotNull] ICollection<CommandBinding> bindings)
        {
            if (bindings == null) throw new ArgumentNullException(nameof(bindings));

            // Copy and paste are swapped for environment-aware bindings only when the environment
            // provides a clipboard.
            var fromEnvironment = EditorEnvironment is IClipboardProvider;

            // The result is a copy, so bindings can be removed from it while the original
            // collection is enumerated.
            var result = new List<CommandBinding>(bindings);

            // find existing bindings
            foreach (var binding in bindings)
            {
                if (binding.Command == AvalonEditCommands.DeleteLine)
                {
                    // DeleteLine keeps its binding object, but its command is replaced by one
                    // bound to Ctrl+L.
                    binding.Command = new RoutedCommand(
                        "DeleteLine",
                        typeof(TextEditor),
                        new InputGestureCollection
                        {
                                new KeyGesture(Key.L, ModifierKeys.Control)
                        });
                }
                else if (fromEnvironment && binding.Command == System.Windows.Input.ApplicationCommands.Copy)
                {
                    result.Remove(binding);
                    result.Add(new CopyCommandBinding());
                }
                else if (fromEnvironment && binding.Command == System.Windows.Input.ApplicationCommands.Paste)
                {
                    result.Remove(binding);
                    result.Add(new PasteCommandBinding());
                }
            }

            return result;
        }

        #endregion

        #region Private

        private void AddService(Type type, object implementation) => TextArea.TextView.Services.AddService(type, implementation);

        /// <summary>
        /// The editor is registered under its runtime type as well, so a derived editor can be
        /// found with GetService of that type.
        /// </summary>
        private void AddServices()
        {
            // add refactoring manager service, if we have one
            if (EditorEnvironment.RefactoringManager != null)
            {
                AddService(typeof(IRefactoringManager), EditorEnvironment.RefactoringManager);
            }

            AddService(typeof(ICodeCompletion), this);
            AddService(typeof(IEventAggregator), EditorEvents.Aggregator);
            AddService(GetType(), this);

            InlineElementManager.Install(this);
        }

        /// <summary>
        /// Only a move to another line restarts the reparse timer; moves within a line are ignored.
        /// </summary>
        private void CaretPositionChanged(object sender, EventArgs e)
        {
            // only check for current line in this method !
            if (TextArea.Caret.Line != lastCaretLine)
            {
                // re-parse is on caret position !
                StartReparseTimerInterval();

                lastCaretLine = TextArea.Caret.Line;
            }
        }

        /// <summary>
        ///    Leaves the read-only state when OPENFILE is typed.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool CheckForHackingReadonlyState(Key key)
        {
            // Matches only when the seven queued keys are O, P, E, N, F, I, L in order and the
            // current key is E; the queue is then emptied and the key reported handled.
            if (hack.Count == 7
                && key == Key.E
                && hack.ElementAt(0) == Key.O
                && hack.ElementAt(1) == Key.P
                && hack.ElementAt(2) == Key.E
                && hack.ElementAt(3) == Key.N
                && hack.ElementAt(4) == Key.F
                && hack.ElementAt(5) == Key.I
                && hack.ElementAt(6) == Key.L)
            {
                IsReadOnly = false;
                hack.Clear();
                return true;
            }

            // Otherwise the key is queued and the oldest entries are dropped, so the check always
            // compares the last seven keys.
            hack.Enqueue(key);
            while (hack.Count > 7)
            {
                hack.Dequeue();
            }

            return false;
        }

        /// <summary>
        /// A space builds a ScopeChange context and a key in CompletionKeys builds a CompletionKey
        /// context; with no window open, a letter or word-part character builds a Default context;
        /// each queries every provider.
        /// </summary>
        private void Complete(char newChar)
        {
            // close the smart completion entry if typing one of the characters;
            switch (newChar)
            {
                case '(':
                case ';':
                case '"':
                case ')':
                case '[':
                case ']':
                case ' ':
                    // close possible complete window !
                    completionWindow?.Close();
                    break;
            }

            var scope = GetScope();

            if (newChar == ' ')
            {
                // word under cursor
                var wordUnderCursor = DocumentUtilitites.GetWordBeforeOffset(this, CaretOffset - 1, GetWordParts());

                // string before cursor
                var stringBeforeCursor = DocumentUtilitites.GetStringBeforeCaret(this);

                // token before the char
                var lastToken = DocumentUtilitites.GetTokenBeforeOffset(this, CaretOffset - 1);

                // first word in line
                var firstWordInLine = DocumentUtilitites.GetFirstWordInLine(this, TextArea.Caret.Line);

                var info = new CompletionContext(CompletionType.ScopeChange, wordUnderCursor, Key.Space, newChar)
                {
                    LastToken = lastToken,
                    FirstWordInLine = firstWordInLine,
                    StringBeforeCaret = stringBeforeCursor,
                    Path = FilePath,
                    LineNumber = TextArea.Caret.Line,
                    Column = TextArea.Caret.Column,
                    CaretLine = Document.GetText(Document.GetLineByOffset(TextArea.Caret.Offset))
                };

                // After a space a matching declaration line only closes the open window; providers
                // are still asked and a new window can still open.
                if (ShouldBeClosed(info))
                {
                    completionWindow?.Close();
                }

                var data = new List<ICompletionData>();

                foreach (var providers in CompletionDataProviders)
                {
                    var dataProvider = providers.ProvideData(scope, info);
                    data.AddRange(dataProvider);
                }

                // No filter word is passed, so the window opens with no item preselected.
                ShowCompletionWindow(data);
            }

            // check completion keys
            if (CompletionKeys.Contains(newChar))
            {
                // close old windows !
                CompletionWindow?.Close();

                // word under cursor
                var wordUnderCursor = DocumentUtilitites.GetWordBeforeOffset(this, CaretOffset - 1, GetWordParts());

                // token before the char
                var lastToken = DocumentUtilitites.GetTokenBeforeOffset(this, CaretOffset - 1);

                // string before cursor
                var stringBeforeCursor = DocumentUtilitites.GetStringBeforeCaret(this);

                // first word in line
                var firstWordInLine = DocumentUtilitites.GetFirstWordInLine(this, TextArea.Caret.Line);

                var info = new CompletionContext(CompletionType.CompletionKey, wordUnderCursor, Key.None, newChar)
                {
                    StringBeforeCaret = stringBeforeCursor,
                    FirstWordInLine = firstWordInLine,
                    Path = FilePath,
                    LineNumber = TextArea.Caret.Line,
                    Column = TextArea.Caret.Column,
                    LastToken = lastToken,
                    CaretLine = Document.GetText(Document.GetLineByOffset(TextArea.Caret.Offset))
                };

                var data = new List<ICompletionData>();

                foreach (var providers in CompletionDataProviders)
                {
                    var dataProvider = providers.ProvideData(scope, info);
                    data.AddRange(dataProvider);
                }

                // The typed key character is used as the initial filter.
                ShowCompletionWindow(data, newChar.ToString(CultureInfo.InvariantCulture));
            }

            if (CompletionWindow != null)
            {
                // filter current word when typed char is part of user word
                var wordBeforeCaret = DocumentUtilitites.GetWordBeforeCaret(this, GetWordParts());
                CompletionWindow.CompletionList.SelectItem(wordBeforeCaret);
            }

            if (CompletionWindow == null)
            {
                // Typing only opens a window when none is open, so typing inside a word never
                // stacks windows.
                if (char.IsLetter(newChar) || GetWordParts().Contains(newChar))
                {
                    var wordUnderCursor = DocumentUtilitites.GetWordBeforeCaret(this, GetWordParts());

                    // string before cursor
                    var stringBeforeCursor = DocumentUtilitites.GetStringBeforeCaret(this);

                    // token before the char
                    var lastToken = DocumentUtilitites.GetTokenBeforeOffset(this, CaretOffset - 1);

                    // first word in line
                    var firstWordInLine = DocumentUtilitites.GetFirstWordInLine(this, TextArea.Caret.Line);

                    var info = new CompletionContext(CompletionType.Default, wordUnderCursor, Key.None, newChar)
                    {
                        LastToken = lastToken,
                        FirstWordInLine = firstWordInLine,
                        StringBeforeCaret = stringBeforeCursor,
                        Path = FilePath,
                        LineNumber = TextArea.Caret.Line,
                        Column = TextArea.Caret.Column,
                        CaretLine = Document.GetText(Document.GetLineByOffset(TextArea.Caret.Offset))
                    };

                    // Here a matching declaration line suppresses completion entirely, before any
                    // provider is asked.
                    if (ShouldBeClosed(info))
                    {
                        return;
                    }

                    var data = new List<ICompletionData>();

                    foreach (var providers in CompletionDataProviders)
                    {
                        var dataProvider = providers.ProvideData(scope, info);
                        data.AddRange(dataProvider);
                    }

                    ShowCompletionWindow(data, newChar.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        private void CompletionWindowOnClosed(object sender, EventArgs eventArgs)
        {
            if (sender is LandaliaCompletionWindow completionWnd)
            {
                completionWnd.Closed -= CompletionWindowOnClosed;
            }
        }

        /// <summary>
        /// Larger documents wait longer before reparsing: 250 lines gives 400 ms, and 500 lines
        /// gives 1000 ms because each bound is exclusive.
        /// </summary>
        private TimeSpan ComputeInterval()
        {
            var lines = Document.LineCount;

            if (lines < 100)
            {
                return TimeSpan.FromMilliseconds(300);
            }
            if (lines < 300)
            {
                return TimeSpan.FromMilliseconds(400);
            }
            if (lines < 500)
            {
                return TimeSpan.FromMilliseconds(500);
            }

            return TimeSpan.FromMilliseconds(1000);
        }

        private Brush GetLockedBrush()
        {
            // A new brush is built on each call; freezing makes it immutable and shareable, and
            // opacity 0.05 leaves only a faint lock image behind the text.
            var bitmap = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.Editors;component/Resources/LockedWithBorder.png"));

            var brush = new ImageBrush
            {
                Stretch = Stretch.Uniform,
                ImageSource = bitmap,
                Opacity = 0.05
            };

            brush.Freeze();

            return brush;
        }

        private int GetOffsetFromMousePosition(MouseEventArgs e, out int visualColumn)
        {
            visualColumn = 0;

            var textView = TextArea.TextView;

            // The point is clamped to the visible area, shifted by the scroll offset into document
            // space, and clamped again to the document height; for example, Y 450 in a 400-high
            // view scrolled by 1000 becomes 1400.
            var pos = e.GetPosition(TextArea.TextView);

            if (pos.Y < 0) pos.Y = 0;
            if (pos.Y > textView.ActualHeight) pos.Y = textView.ActualHeight;

            pos += textView.ScrollOffset;

            if (pos.Y > textView.DocumentHeight) pos.Y = textView.DocumentHeight - Epsilon;

            var visualLine = textView.GetVisualLineFromVisualTop(pos.Y);

            if (visualLine != null)
            {
                visualColumn = visualLine.GetVisualColumn(pos);

                var realOffset = visualLine.GetRelativeOffset(visualColumn) + visualLine.FirstDocumentLine.Offset;

                return realOffset;
            }

            // -1 means no visual line lies under the point, and the caller then leaves the caret
            // alone.
            return -1;
        }

        private IEnumerable<DocumentLine> GetSelectedLines()
        {
            // Line order is normalized because the selection may run backwards; a single-line
            // selection yields only its line.
            if (TextArea.Selection.IsMultiline)
            {
                var firstLine = Math.Min(TextArea.Selection.StartPosition.Line, TextArea.Selection.EndPosition.Line);
                var lastLine = Math.Max(TextArea.Selection.StartPosition.Line, TextArea.Selection.EndPosition.Line);

                for (var i = firstLine; i <= lastLine; i++)
                {
                    yield return Document.GetLineByNumber(i);
                }
            }
            else
            {
                yield return Document.GetLineByNumber(TextArea.Selection.StartPosition.Line);
            }
        }

        /// <summary>
        /// Returns true when a forced window is open, after refiltering it by the word before the
        /// caret, so the caller skips normal completion.
        /// </summary>
        private bool HandleForcedCodeCompletion()
        {
            // HACK: this is a wolkaround to solve a timing issue !!!
            if (forcedCompletionWindow != null)
            {
                var wordBeforeCaret = DocumentUtilitites.GetWordBeforeCaret(this, GetWordParts());
                forcedCompletionWindow.CompletionList.SelectItem(wordBeforeCaret);

                return true;
            }

            return false;
        }

        private void InitContextMenuHandler()
        {
            // Falls back to a default handler when the environment supplies none.
            ContextMenuHandler = EditorEnvironment.ContextMenuHandler;

            if (ContextMenuHandler == null)
            {
                ContextMenuHandler = new DefaultContextMenuHandler(this);
            }
        }


        private void LoadContextActions()
        {
            try
            {
                var providers = EditorEnvironment.GetContextActionProviders(DocumentType).ToList();

                // An environment may supply its own renderer; on any error a renderer with no
                // providers is used instead.
                if (EditorEnvironment is IContextActionsRendererProvider rendererProvider)
                {
                    // custom rendering
                    ContextActionsRenderer = rendererProvider.CreateRenderer(this, providers);
                }
                else
                {
                    // default rendering
                    ContextActionsRenderer = new ContextActionsRenderer(this, providers);
                }
            }
            catch (Exception ex)
            {
                TraceLog.Error("Error while loading the ContextActionsProviders !");
                TraceLog.Error(ex.ToString());

                ContextActionsRenderer = new ContextActionsRenderer(this, new List<IContextActionsProvider>());
            }
        }

        private void LoadOptions()
        {
            try
            {
                if (EditorEnvironment is IOptionsProvider optionsProvider)
                {
                    // A null result from the provider is replaced by the default options, as is
                    // any failure.
                    EditorOptions = optionsProvider.GetOptions(this) ?? EditorOptions.DefaultOptions;
                }
                else
                {
                    EditorOptions = EditorOptions.DefaultOptions;
                }

                OnEditorOptionsChanged(EditorOptions);
            }
            catch (Exception ex)
            {
                TraceLog.Error("Error while loading options from the environment:");
                TraceLog.Error(ex.ToString());

                EditorOptions = EditorOptions.DefaultOptions;
                OnEditorOptionsChanged(EditorOptions);
            }
        }

        private void LoadSnippetManager()
        {
            try
            {
                // If loading fails, SnippetManager stays null, which turns off snippet insertion,
                // the snippet hint and Tab expansion.
                SnippetManager = EditorEnvironment.GetSnippetManager();

                if (SnippetManager != null)
                {
                    CompletionDataProviders.Add(new SnippetCompletionDataProvider(SnippetManager));
                }
            }
            catch (Exception exception)
            {
                TraceLog.Error("Error while loading snippet manager:");
                TraceLog.Error(exception.ToString());
            }
        }

        private void MoveSelectionToNextOccurance()
        {
            try
            {
                // The selection is escaped, so it is found as literal, case-sensitive text; the
                // search starts after the selection and does not wrap.
                var pattern = Regex.Escape(SelectedText);
                var start = SelectionStart + SelectionLength;

                var searchText = Document.GetText(start, Document.TextLength - start);
                var regex = new Regex(pattern);

                var result = regex.Match(searchText);

                if (result.Success)
                {
                    Select(start + result.Index, result.Length);

                    // ensure center the result !
                    var line = Document.GetLineByOffset(SelectionStart);

                    var lineNumber = line.LineNumber;
                    var column = SelectionStart - line.Offset;

                    ScrollTo(lineNumber, column);
                }
            }
            catch (Exception)
            {
                // swallow
            }
        }

        private void MoveSelectionToPreviousOccurance()
        {
            try
            {
                // RightToLeft matching on the text before the selection finds the nearest earlier
                // occurrence first.
                var pattern = Regex.Escape(SelectedText);
                var start = SelectionStart;

                var searchText = Document.GetText(0, start);

                var regex = new Regex(pattern, RegexOptions.RightToLeft);

                var result = regex.Match(searchText);

                if (result.Success)
                {
                    Select(result.Index, result.Length);

                    // ensure center the result !
                    var line = Document.GetLineByOffset(SelectionStart);

                    var lineNumber = line.LineNumber;
                    var column = SelectionStart - line.Offset;

                    ScrollTo(lineNumber, column);
                }
            }
            catch (Exception)
            {
                // swallow
            }
        }

        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            // Each edit marks the editor modified and flags the latest change as unparsed.
            InvokeModifiedChanged(true);

            LastChangeWasParsed = false;

            if (!ParseAfterCaretLineChanged)
            {
                StartReparseTimerInterval();
            }
        }

        /// <summary>
        /// Applies every option to AvalonEdit and the control, then calls the derived hook; it runs
        /// at construction and again each time EditorOptionsChanged is published.
        /// </summary>
        private void OnEditorOptionsChanged(EditorOptions options)
        {
            Options.ShowSpaces = options.ShowSpaces;
            Options.ShowTabs = options.ShowTabs;
            Options.ShowEndOfLine = options.ShowEndOfLine;

            Options.IndentationSize = options.IndentationSize;
            Options.EnableHyperlinks = options.EnableHyperlinks;
            Options.EnableEmailHyperlinks = options.EnableEmailHyperlinks;
            Options.CutCopyWholeLine = options.CutCopyWholeLine;
            Options.ConvertTabsToSpaces = options.ConvertTabsToSpaces;
            Options.AllowScrollBelowDocument = options.AllowScrollBelowDocument;
            Options.WordWrapIndentation = options.WordWrapIndentation;
            Options.RequireControlModifierForHyperlinkClick = options.RequireControlModifierForHyperlinkClick;
            Options.ShowBoxForControlCharacters = options.ShowBoxForControlCharacters;

            FontSize = options.FontSize;

            ShowLineNumbers = options.ShowLineNumbers;
            WordWrap = options.WordWrap;

            // The selection pen is created once and then updated in place.
            if (TextArea.SelectionBorder == null)
            {
                TextArea.SelectionBorder = new Pen(options.SelectionBorderBrush, options.SelectionBorderThicknes);
            }

            TextArea.SelectionBorder.Thickness = options.SelectionBorderThicknes;
            TextArea.SelectionBorder.Brush = options.SelectionBorderBrush;

            TextArea.SelectionBrush = options.SelectionBrush;
            TextArea.SelectionForeground = options.SelectionForeground;

            // The lock image replaces the configured background while the editor is read-only.
            Background = IsReadOnly ? GetLockedBrush() : options.EditorBackground;
            Foreground = options.EditorForeground;
            FontFamily = options.FontFamily;

            UseCodeCompletion = options.UseCodeCompletion;
            UseSpaceToComplete = options.UseSpaceToComplete;
            UseEnterToComplete = options.UseEnterToComplete;
            SmartFiltering = options.SmartFiltering;

            TextArea.SelectionCornerRadius = options.SelectionCornerRadius;

            OnOptionsChangedOverride(options);
        }

        private void OnFocusTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer fires on a pool thread, so the focus call is marshalled to the
            // dispatcher.
            var timer = (Timer)sender;
            timer.Stop();

            // returns true if control has focus
            var result = Dispatcher.Invoke(TextArea.Focus);

            // Focus is attempted on each elapse; the timer is disposed after success or after the
            // seventh retry, once focusTries has passed 5, about 1.4 seconds in all.
            if (focusTries > 5 | result)
            {
                timer.Dispose();
                return;
            }

            focusTries++;

            timer.Start();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt arrives as Key.System with SystemKey LeftAlt; virtual space is enabled so an Alt
            // gesture can place the caret past a line's end.
            if (e.Key == Key.System && e.SystemKey == Key.LeftAlt)
            {
                Options.EnableVirtualSpace = true;
                e.Handled = true;
            }

            if (Keyboard.IsKeyUp(Key.LeftAlt))
            {
                Options.EnableVirtualSpace = false;
            }

            // search again
            if (e.Key == Key.F3 && SelectionLength > 0)
            {
                MoveSelectionToNextOccurance();
            }

            if (e.Key == Key.F2 && SelectionLength > 0)
            {
                MoveSelectionToPreviousOccurance();
            }

            // close all the stuff ! :)
            if (e.Key == Key.Escape)
            {
                TextArea.ClearSelection();
            }

            // we can handle context menu !
            if (e.Key == Key.Apps)
            {
                ContextMenuHandler.OpenContextMenu(ContextMenu, ContextMenuNames.ToArray());

                e.Handled = true;
            }

            // editor wide
            #region Keyboard: Move Selection

            if (!IsReadOnly && EditorOptions.AllowMoveSelection && e.Key == Key.System && e.SystemKey == Key.Up &&
                Keyboard.Modifiers == ModifierKeys.Alt)
            {
                MoveSelectionUp();
                e.Handled = true;
            }

            if (!IsReadOnly && EditorOptions.AllowMoveSelection && e.Key == Key.System && e.SystemKey == Key.Down &&
                Keyboard.Modifiers == ModifierKeys.Alt)
            {
                MoveSelectionDown();
                e.Handled = true;
            }

            #endregion Keyboard: Move Selection

            // complete work when we are readonly !
            if (IsReadOnly)
            {
                // In read-only mode each key goes only to the key-sequence check and the
                // completion and snippet handling below is skipped.
                e.Handled = CheckForHackingReadonlyState(e.Key);
                return;
            }

            // only code-completion in non-readonly mode !
            // code-completion requested
            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control && CompletionDataProviders.Count > 0)
            {
                var data = new List<ICompletionData>();
                var scope = GetScope();

                // word under cursor
                var wordUnderCursor = DocumentUtilitites.GetWordBeforeCaret(this, GetWordParts());

                // string before cursor
                var stringBeforeCursor = DocumentUtilitites.GetStringBeforeCaret(this);

                // token before the char
                var lastToken = DocumentUtilitites.GetTokenBeforeOffset(this, CaretOffset - 1);

                // first word in line
                var firstWordInLine = DocumentUtilitites.GetFirstWordInLine(this, TextArea.Caret.Line);

                var info = new CompletionContext(CompletionType.ExplicitRequest, wordUnderCursor, e.Key, ' ')
                {
                    LastToken = lastToken,
                    FirstWordInLine = firstWordInLine,
                    StringBeforeCaret = stringBeforeCursor,
                    LineNumber = TextArea.Caret.Line,
                    Path = FilePath,
                    CaretLine = Document.GetText(Document.GetLineByOffset(TextArea.Caret.Offset))
                };

                foreach (var providers in CompletionDataProviders)
                {
                    var dataProvider = providers.ProvideData(scope, info);
                    data.AddRange(dataProvider);
                }

                ShowCompletionWindow(data, wordUnderCursor);
                e.Handled = true;
                return;
            }

            // Tab expands a snippet when the word before the caret is one of its shortcuts and no
            // completion window is open; otherwise Tab falls through to normal handling.
            if (e.Key == Key.Tab && SnippetManager != null)
            {
                // completion window is open, do not open snippets
                if (CompletionWindow != null) return;

                var wordBeforeCaret = DocumentUtilitites.GetWordBeforeCaret(this, GetWordParts());
                if (!SnippetManager.HasSnippetsFor(wordBeforeCaret, documentType)) return;

                // snippet info found
                var snippet = SnippetManager.GetSnippetForShortcut(wordBeforeCaret);

                if (snippet != null)
                {
                    // The shortcut word is removed first, so the snippet takes its place at the
                    // caret.
                    Document.Replace(CaretOffset - wordBeforeCaret.Length, wordBeforeCaret.Length,
                        string.Empty);
                    snippet.Snippet.Insert(TextArea);

                    e.Handled = true;
                }
            }
        }

        private void OverwriteCommandBindings()
        {
            // The rewritten list contains the unchanged bindings too, so clearing and re-adding
            // keeps every editing command available.
            var commandBindings = OverwriteCommandBindings(TextArea.DefaultInputHandler.Editing.CommandBindings);

            // remove all Commandbindings
            TextArea.DefaultInputHandler.Editing.CommandBindings.Clear();

            // add the new Commandbindings
            foreach (var commandBinding in commandBindings)
            {
                TextArea.DefaultInputHandler.Editing.CommandBindings.Add(commandBinding);
            }
        }

        private void RaiseFilePathChanged(FilePathChangedEventArgs e) => FilePathChanged?.Invoke(this, e);

        private void RefreshBackgroundBrush()
        {
            try
            {
                // Read-only shows the lock image; otherwise the background comes from the
                // environment's options or the defaults, and errors are only logged.
                var editorBackground = EditorOptions.DefaultOptions.EditorBackground;

                if (EditorEnvironment is IOptionsProvider optionsProvider)
                {
                    editorBackground = optionsProvider.GetOptions(this).EditorBackground;
                }

                Background = IsReadOnly ? GetLockedBrush() : editorBackground;
            }
            catch (Exception ex)
            {
                TraceLog.Error(ex.ToString());
            }
        }

        private void ReparseTimerTick(object sender, EventArgs e)
        {
            // While the parser is disabled the timer stops on its first tick.
            if (!ParserEnabled)
            {
                reparseTimer.Stop();

                return;
            }

            TraceLogger.Debug("[LandaliaTextEditor] Reparse timer elapsed '{0}'", FilePath);

            // Once a parse has recorded the latest change, the timer stops until the next edit
            // restarts it.
            if (LastChangeWasParsed)
            {
                reparseTimer.Stop();
                return;
            }

            // in critical phase (like code completion) we don't re-parse !
            if (completionWindow == null)
            {
                OnReparseNeeded();
            }
        }

        private void SetCaretOffsetToMousePosition(MouseEventArgs e)
        {
            var start = GetOffsetFromMousePosition(e, out var visualColumn);

            if (start >= 0)
            {
                TextArea.Caret.Position = new TextViewPosition(
                    TextArea.Document.GetLocation(start),
                    visualColumn);

                // NaN clears the remembered X position, so later up and down moves start from the
                // caret's actual column.
                TextArea.Caret.DesiredXPos = double.NaN;
            }
        }

        /// <summary>
        /// A line whose first word is DECL, unless the filter word is DECL itself, or whose first
        /// word is ENUM or STRUC, counts as a declaration where completion should not be shown.
        /// </summary>
        private bool ShouldBeClosed(CompletionContext info)
        {
            if (info.FirstWordInLine.Equals("DECL", StringComparison.InvariantCultureIgnoreCase) &&
                !info.FilterText.Equals("DECL", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (info.FirstWordInLine.Equals("ENUM", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (info.FirstWordInLine.Equals("STRUC", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private void ShowCompletionWindow(List<ICompletionData> data)
        {
            ShowCompletionWindow(data, string.Empty);
        }

        private void ShowCompletionWindow(List<ICompletionData> data, string wordBeforeCaret)
        {
            // An empty result opens nothing and leaves any existing window alone.
            if (data.Count <= 0)
            {
                return;
            }

            data.Sort((data1, data2) => string.CompareOrdinal(data1.Content.ToString(), data2.Content.ToString()));

            // This window closes when the caret moves back to the start of the completed word,
            // unlike the forced window from Show.
            completionWindow = new LandaliaCompletionWindow(this)
            {
                CloseWhenCaretAtBeginning = true,
                UseSpaceToComplete = UseSpaceToComplete,
                UseEnterToComplete = UseEnterToComplete,
                SmartFiltering = SmartFiltering
            };

            foreach (var d in data)
            {
                completionWindow.CompletionList.CompletionData.Add(d);
            }

            completionWindow.BorderThickness = new Thickness(0);

            completionWindow.Show();

            // A non-empty word preselects the best matching item as soon as the window shows.
            if (!string.IsNullOrEmpty(wordBeforeCaret))
            {
                completionWindow.CompletionList.SelectItem(wordBeforeCaret);
            }

            // delete tooltip if window is closed
            completionWindow.Closed += (a, b) => completionWindow = null;

        }

        /// <summary>
        /// Stopping and restarting resets the countdown, so a burst of edits leads to a single
        /// reparse after the last one.
        /// </summary>
        private void StartReparseTimerInterval()
        {
            reparseTimer.Stop();

            // update interval aware of document dimensions !
            reparseTimer.Interval = ComputeInterval();

            reparseTimer.Start();
        }

        private void SubscribeEvents(bool subscribe)
        {
            if (subscribe)
            {
                Loaded += OnEditorLoaded;

                PreviewKeyDown += OnPreviewKeyDown;
                // TextEntered carries typed text and drives completion and the snippet hint.
                TextArea.TextEntered += TextAreaTextEntered;

                Document.Changed += OnDocumentChanged;

                reparseTimer.Tick += ReparseTimerTick;

                optionsChangedToken = EditorEvents.GetEvent<EditorOptionsChanged>().Subscribe(OnEditorOptionsChanged, false);
            }
            else
            {
                // note for proper disposing
                Loaded -= OnEditorLoaded;

                PreviewKeyDown -= OnPreviewKeyDown;
                TextArea.TextEntered -= TextAreaTextEntered;

                Document.Changed -= OnDocumentChanged;

                if (reparseTimer != null)
                {
                    reparseTimer.Stop();
                    reparseTimer.Tick -= ReparseTimerTick;

                }


                // The token saved at subscription is used to remove the options handler.
                EditorEvents.GetEvent<EditorOptionsChanged>().Unsubscribe(optionsChangedToken);
            }
        }

        private void TextAreaTextEntered(object sender, TextCompositionEventArgs e)
        {
            // A forced window takes priority, and typed text then only refilters it.
            if (HandleForcedCodeCompletion())
            {
                return;
            }

            // check code completion !
            if (!IsReadOnly && e.Text.Length == 1)
            {
                var newChar = e.Text[0];

                if (UseCodeCompletion)
                {
                    Complete(newChar);
                }
            }

            // continue if any completion window is open !
            if (completionWindow != null)
            {
                return;
            }

            // The snippet hint is offered only while no completion window is open.
            SignalAvailableSnippet();
        }

        protected void SignalAvailableSnippet()
        {
            // no available completion window, check snippet

            var wordBeforeCaret = DocumentUtilitites.GetWordBeforeCaret(this, GetWordParts());
            // Shows a hint when the word before the caret has a snippet for this file type;
            // otherwise any open hint is closed and forgotten.
            if (SnippetManager != null && SnippetManager.HasSnippetsFor(wordBeforeCaret, DocumentType))
            {
                insightWindow = new InsightWindow(TextArea)
                {
                    Content = "Press tab to enter snippet",
                    Background = Brushes.Linen
                };

                insightWindow.Show();
            }
            else
            {
                if (insightWindow != null)
                {
                    insightWindow.Close();
                    insightWindow = null;
                }
            }
        }

        #endregion Private
    }
}
