/*
 * Hosts a KRL source or data file in an AvalonEdit-based editor and keeps the text, the parsed KRL
 * model and the on-screen markers in step. The constructor wires mouse handlers and a parsing
 * source; once the editor is loaded, the parsing source is initialised and parse completions flow
 * into UpdateComplete. UpdateComplete clears markers, marks and publishes this file's model
 * errors, and optionally starts analyzers, whose completion event adds analyzer markers and
 * messages. Hovering shows either the markers under the mouse or a popup from the top of a stack
 * of tooltip providers. Copy and paste carry motion-variable declarations alongside plain text
 * through the environment's clipboard manager and a paste refactoring.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Clipboard;
using BelneVel.Editors.Clipboard.Data;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Events;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Debugging;
using BelneVel.Editors.Krl.CompletionData;
using BelneVel.Editors.Krl.ContextActions;
using BelneVel.Editors.Krl.Folding;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Krl.ToolTips;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using AnalyserResult = BelneVel.Krl2.Analysers.AnalyserResult;
using Point = System.Windows.Point;
using KnownMarkerColors = BelneVel.Editors.Common.KnownMarkerColors;

namespace BelneVel.Editors.Krl {
  public class KrlEditor : LandaliaTextEditor, IKrlSource, IExtendTextCopyAndPaste {
    /// <summary>
    /// Runs once for the type, before any instance exists, so the KRL highlighting definition is
    /// registered for ".src" before the first editor is built.
    /// </summary>
    static KrlEditor() {
      LoadHighlightings();
    }

    /// <summary>
    /// Without a supplied environment an UnspecifiedEnvironment is used.
    /// </summary>
    public KrlEditor(string filePath)
      : this(filePath, new UnspecifiedEnvironment()) {}

    /// <summary>
    /// KrlModelManager comes from the environment and may be null, in which case currentKrlModule
    /// stays null and GetModule returns null until a path change finds a manager.
    /// </summary>
    public KrlEditor(string filePath, IEditorEnvironment environment)
      : base(filePath, environment) {
      Formatter = new KrlFormatter { IndentString = Options.IndentationString, RemoveEmptyLinesWhenFormatting = true };
      MouseHover += OnMouseHover;
      MouseHoverStopped += OnMouseHoverStopped;
      MouseMove += OnMouseMove;

      EnsureFunctionSepatatorElementGenerator();
      LoadQuickFixSolvers();
      InitContextMenuHandler();

      // Events are subscribed here, but the parsing source is only initialised in OnEditorLoaded,
      // and reparse requests are ignored until the editor is loaded.
      editorParsingSource = new KrlEditorParsingSource(this);
      editorParsingSource.ParseCompleted += OnParseCompleted;
      editorParsingSource.IsSynchronizedWithKrlModuleChanged += OnIsSynchronizedWithKrlModuleChanged;
      KrlModelManager = EditorEnvironment.KrlModelManager;
      currentKrlModule = KrlModelManager?.GetModule(FilePath, true);

      // GetModule is passed as a delegate, so the service reads currentKrlModule at call time and
      // sees the module reloaded by OnFilePathChanged; TextCopy returns early for files that never
      // get this service.
      if (filePath.IsSrcOrSubFile()) {
        TextArea.TextView.Services.AddService(typeof (ISelectedStatements), new SelectedStatements(this, GetModule));
      }
    }

    #region IKrlSource members

    /// <summary>
    /// All IKrlSource members forward to the parsing source, so consumers of this editor as a
    /// source see the parsing source's text and state rather than the editor's own.
    /// </summary>
    event EventHandler<KrlSourceChangedEventArgs> IKrlSource.Changed {
      add { editorParsingSource.Changed += value; }
      // ReSharper disable once DelegateSubtraction
      remove { editorParsingSource.Changed -= value; }
    }

    string IKrlSource.FilePath {
      get { return editorParsingSource.FilePath; }
    }

    string IKrlSource.Text {
      get { return editorParsingSource.Text; }
      set { editorParsingSource.Text = value; }
    }

    string IKrlSource.Name {
      get { return editorParsingSource.Name; }
    }

    bool IKrlSource.Exists {
      get { return editorParsingSource.Exists; }
    }

    bool IKrlSource.IsReadOnly {
      get { return editorParsingSource.IsReadOnly; }
    }

    #endregion

    #region ISignatureSource Members

    /// <summary>
    /// When false, UpdateComplete skips the analyzers and only redraws the visible lines.
    /// </summary>
    public bool AnalysisEnabled { get; set; }

    /// <summary>
    /// Caches the first non-null service; a null lookup is not cached and is retried on the next
    /// access.
    /// </summary>
    public IAnalyzerManager AnalyzerManager => analyzerManager ?? (analyzerManager = GetService<IAnalyzerManager>());

    /// <summary>
    /// The same list instance is handed out by CompletionKeys, so a caller that edits it changes
    /// this editor's keys.
    /// </summary>
    readonly List<char> completionKeys = new List<char> { '.', '#' };

    public override IList<char> CompletionKeys {
      get { return completionKeys; }
    }

    /// <summary>
    /// These folding properties read as false when FoldingStrategy is not a KrlFoldingStrategy, and
    /// writes are dropped in that case.
    /// </summary>
    public bool FoldFunctions {
      get {
        KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
        return strategy != null && strategy.FoldFunctions;
      }
      set {
        KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
        if (strategy != null) {
          strategy.FoldFunctions = value;
        }
      }
    }

    public bool IndentFolds {
      get {
        KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
        return strategy != null && strategy.IndentFolds;
      }
      set {
        KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
        if (strategy != null) {
          strategy.IndentFolds = value;
        }
      }
    }

    public override bool FoldsClosedByDefault {
      get {
        KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
        return strategy != null && strategy.FoldsClosedByDefault;
      }
      set {
        KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
        if (strategy != null) {
          strategy.FoldsClosedByDefault = value;
        }
      }
    }

    public IKrlModelManager KrlModelManager { get; }

    public System.Windows.Interop.IWin32Window Mainwindow { get; set; }

    /// <summary>
    /// The setter re-registers the generator with the text view before switching it, so enabling
    /// separators works even if the generator had been removed from ElementGenerators.
    /// </summary>
    public bool SeparateFunctions {
      get { return functionSepatatorElementGenerator.IsEnabled; }
      set {
        EnsureFunctionSepatatorElementGenerator();
        functionSepatatorElementGenerator.IsEnabled = value;
      }
    }

    /// <summary>
    /// Used as a stack: the last entry is the active provider, and PushTooltipProvider and
    /// PopTooltipProvider work on that end.
    /// </summary>
    readonly List<IToolTipProvider> toolTipProviders = new List<IToolTipProvider>();
    readonly ToolTip toolTip = new ToolTip();
    ToolTipPopup toolTipPopup = new ToolTipPopup();

    /// <summary>
    /// Seeds a KrlToolTipProvider when the stack is empty, so the getter yields a provider even
    /// before anything is pushed.
    /// </summary>
    public IToolTipProvider ToolTipProvider {
      get {
        if (toolTipProviders.Count == 0) {
          toolTipProviders.Add(new KrlToolTipProvider(KrlModelManager, this, FilePath));
        }
        return toolTipProviders[toolTipProviders.Count - 1];
      }
    }

    public bool IsSynchronizedWithKrlModule => editorParsingSource.IsSynchronizedWithKrlModule;

    public event EventHandler IsSynchronizedWithKrlModuleChanged;

    #endregion

    #region TextPasteHandler Members

    /// <summary>
    /// Collects, for each selected movement or assignment statement, its KRL text plus the
    /// declarations of the motion variables it uses, and appends that data to the clipboard in the
    /// Serializable format alongside the copied text.
    /// </summary>
    public void TextCopy(string text) {
      ISelectedStatements selected_statements = GetService(typeof (ISelectedStatements)) as ISelectedStatements;
      if (selected_statements == null) {
        return;
      }
      MotionClipoardData data = new MotionClipoardData();
      // Only references whose data type name matches one of these, ignoring case, are carried with
      // the statement.
      List<string> dataTypes = new List<string> {
        "E6POS",
        "PDAT",
        "FDAT",
        "LDAT"
      };
      foreach (IKrlStatement statement in selected_statements.GetAll<IKrlStatement>(s =>
                                                                     s is IKrlMovementStatement || s is IKrlAssignment)) {
        // Each statement is filtered on its own, so a variable used in two selected statements is
        // recorded under both of them.
        IEnumerable<IKrlIdentifierReference> ids = ModelWalker.GetIdReferences(new List<IKrlStatement> { statement }).OfType<IKrlIdentifierReference>();
        ids = FilterIdReferences(ids, dataTypes);
        MotionStatement movement_statement = new MotionStatement { OriginalLine = statement.ToKrl() };
        foreach (IKrlIdentifierReference @ref in ids) {
          movement_statement.Variables.Add(new MotionVariable { Declaration = @ref.GetDeclaration().ToKrl(), Name = @ref.Name });
        }
        // Statements without any qualifying variable are left out, and when none qualify nothing
        // is appended to the clipboard.
        if (movement_statement.Variables.Any()) {
          data.Statements.Add(movement_statement);
        }
      }
      if (data.Statements.Any()) {
        (EditorEnvironment as IClipboardProvider)?.ClipboardManager.Append(DataFormats.Serializable, data);
      }
    }

    /// <summary>
    /// Returns the text unchanged when there is no clipboard manager, no motion data, or the
    /// refactoring declines; otherwise it returns whatever the refactoring stored under
    /// "TextToPaste", defaulting to the original text.
    /// </summary>
    public string TextPaste(string text) {
      IClipboardProvider clipboard_provider = EditorEnvironment as IClipboardProvider;
      if (clipboard_provider?.ClipboardManager == null) {
        return text;
      }
      MotionClipoardData clipboard_data = clipboard_provider.ClipboardManager.Get(DataFormats.Serializable) as MotionClipoardData;
      if (clipboard_data != null) {
        // The refactoring reads the clipboard data, the CopyPasteBehavior option and the incoming
        // text from these parameters and writes its result back into the same object.
        IRefactoringParameters parameters = MotionPasteRefactoring.CreateParameters(clipboard_data, EditorOptions.CopyPasteBehavior, text);
        IRefactoringManager refactoring_manager = GetService<IRefactoringManager>();
        IKrlContext context = refactoring_manager.CurrentContext<IKrlContext>();
        IMotionPasteRefactoring refactoring = refactoring_manager.CreateRefactoring<IMotionPasteRefactoring, IKrlContext>();
        if (refactoring.CanExecute(context, parameters)) {
          refactoring.Execute(context, parameters);
          return parameters.GetValue("TextToPaste", text);
        }
      }
      return text;
    }

    #endregion

    #region IKrlCompleteUpdater Members

    /// <summary>
    /// Each call starts from a clean slate: earlier posted messages and every marker are cleared
    /// before this file's errors are marked again.
    /// </summary>
    public void UpdateComplete(KrlModel model) {
      PostClear();
      GetService<ITextMarkerService>()?.ClearAllMarkers();
      if (model.ErrorStrategy.HasErrors) {
        // The path match ignores case, so an error filed under "C:\R1\A.SRC" is kept for an editor
        // open on "c:\r1\a.src".
        List<Message> messages = model.ErrorStrategy.Errors.Where(m => m.File.Equals(FilePath, StringComparison.InvariantCultureIgnoreCase)).ToList();
        MarkMessagesSyncronized(messages);
        PostAllModelErrors(messages);
      }
      // With analysis running, redrawing happens later in MarkMessages when the analyzer reports
      // completion; without it the lines are redrawn here.
      if (AnalysisEnabled && AnalyzerManager != null) {
        IKrlModule mod = model.GetModule(FilePath);
        if (mod != null) {
          TraceLogger.Debug("[KrlEditor] Starting analyzers for '{0}'", FilePath);
          AnalyzerManager.RunAnalyzers(mod, FilePath);
        }
      }
      else {
        RedrawVisualLinesSynchronized();
      }
    }

    #endregion

    #region Overides

    public override void Closed() {
      if (closed) {
        return;
      }
      closed = true;
    }

    /// <summary>
    /// Closes both kinds of hover display: the marker ToolTip and the provider popup.
    /// </summary>
    public override void CloseToolTips() {
      if (toolTip != null) {
        toolTip.IsOpen = false;
      }
      CloseToolTipPopup();
    }

    /// <summary>
    /// Without a selection only the caret's line is commented; otherwise the commenter handles the
    /// whole selection.
    /// </summary>
    public override void Comment() {
      CodeCommenter commenter = new CodeCommenter(CommentMode.BeginOfText);
      if (SelectionLength == 0) {
        commenter.CommentLine(this, Document.GetLineByOffset(CaretOffset));
      }
      else {
        commenter.CommentSelection(this);
      }
    }

    /// <summary>
    /// The context is a snapshot of the module, caret line and column, path and current word at the
    /// moment of the call.
    /// </summary>
    public override IRefactoringContext GetRefactoringContext() {
      return new KrlContext(GetModule(), TextArea, TextArea.Caret.Line, TextArea.Caret.Column, FilePath, CurrentWord);
    }

    /// <summary>
    /// Treats '$' and '_' as word characters, so a hover over "$POS_ACT" picks up the whole name
    /// rather than a fragment.
    /// </summary>
    public override char[] GetWordParts() {
      return new[] { '$', '_' };
    }

    /// <summary>
    /// A read-only editor under an attached debugger is left as it is: no base activation and no
    /// reparse.
    /// </summary>
    public override void OnActivated() {
      if (IsDebuggerAttached && IsReadOnly) {
        return;
      }
      base.OnActivated();
      Reparse();
    }

    /// <summary>
    /// The popup is closed before the debugger check, so it is closed even when the rest of
    /// deactivation is skipped.
    /// </summary>
    public override void OnDeactivate() {
      if (toolTipPopup != null) {
        CloseToolTipPopup();
      }
      if (IsDebuggerAttached && IsReadOnly) {
        return;
      }
      // Reparses only if the last change has not been parsed yet, which Reparse records by setting
      // LastChangeWasParsed.
      if (!LastChangeWasParsed) {
        Reparse();
      }
      base.OnDeactivate();
    }

    #endregion

    /// <summary>
    /// With exactly one provider on the stack, that provider stays and null is returned; with two
    /// or more, the top one is removed and returned.
    /// </summary>
    public IToolTipProvider PopTooltipProvider() {
      if (toolTipProviders.Count == 1) {
        return null;
      }
      IToolTipProvider result = toolTipProviders[toolTipProviders.Count - 1];
      toolTipProviders.RemoveAt(toolTipProviders.Count - 1);
      return result;
    }

    /// <summary>
    /// Can remove a provider from any position, including the seeded bottom one; if the stack
    /// becomes empty, ToolTipProvider seeds a fresh default on its next read.
    /// </summary>
    public void RemoveTooltipProvider(IToolTipProvider provider) {
      toolTipProviders.Remove(provider);
    }

    public void PushTooltipProvider(IToolTipProvider provider) {
      toolTipProviders.Add(provider);
    }

    /// <summary>
    /// Before the editor is loaded the request is dropped and LastChangeWasParsed stays unchanged.
    /// </summary>
    public override void Reparse() {
      if (!IsLoaded) {
        return;
      }
      LastChangeWasParsed = true;
      editorParsingSource.RequestReparse();
    }

    public override void Uncomment() {
      CodeCommenter commenter = new CodeCommenter(CommentMode.BeginOfText);
      if (SelectionLength == 0) {
        commenter.UncommentLine(this, Document.GetLineByOffset(CaretOffset));
      }
      else {
        commenter.UncommentSelection(this);
      }
    }

    #region Protected

    protected override bool CanCommentOverride => true;

    protected override bool CanFormatOverride => true;

    /// <summary>
    /// Uncommenting needs a writable document, while commenting and formatting are always offered.
    /// </summary>
    protected override bool CanUncommentOverride => !IsReadOnly;

    /// <summary>
    /// Undoes the constructor's and OnEditorLoaded's subscriptions; nulling toolTipPopup makes
    /// later CloseToolTipPopup and OnMouseMove calls return early.
    /// </summary>
    protected override void DisposedOverride() {
      MouseHover -= OnMouseHover;
      MouseHoverStopped -= OnMouseHoverStopped;
      MouseMove -= OnMouseMove;

      foreach (ICompletionDataProvider provider in CompletionDataProviders) {
        provider.Dispose();
      }
      CompletionDataProviders.Clear();

      if (toolTipPopup != null) {
        CloseToolTipPopup();
        toolTipPopup = null;
      }

      editorParsingSource.IsSynchronizedWithKrlModuleChanged -= OnIsSynchronizedWithKrlModuleChanged;
      editorParsingSource.ParseCompleted -= OnParseCompleted;
      editorParsingSource.Dispose();
      // Only the cached manager is unsubscribed, which is the instance OnEditorLoaded subscribed
      // to.
      if (analyzerManager != null) {
        analyzerManager.AnalyzerCompleted -= OnAnalyzerCompleted;
      }
    }

    protected override CompletionScope GetScope() {
      IKrlModule mod = GetModule();
      if (mod == null) {
        return base.GetScope();
      }
      int line = TextArea.Caret.Line;
      if (FilePath.EndsWith(".dat", StringComparison.CurrentCultureIgnoreCase)) {
        if (mod.DeclarationList.Line <= line && mod.DeclarationList.ParsedToLine >= line) {
          return Scopes.InDeclarationList;
        }
      }
      else {
        IKrlFunction f = mod.SourceFile.GetFunction(line);
        if (f != null) {
          if (f.Line != line) {
            return Scopes.InFunction;
          }
          return Scopes.FunctionSignature;
        }
      }
      return Scopes.FileRoot;
    }

    /// <summary>
    /// Fetches the analyzer service again, replacing any cached value, and subscribes to its
    /// completion event; without a manager the background layer is invalidated instead.
    /// </summary>
    protected override void OnEditorLoaded(object sender, RoutedEventArgs e) {
      base.OnEditorLoaded(sender, e);
      editorParsingSource.Initialize();
      analyzerManager = GetService<IAnalyzerManager>();
      if (AnalyzerManager != null) {
        AnalyzerManager.AnalyzerCompleted += OnAnalyzerCompleted;
      }
      else {
        TextArea.TextView.InvalidateLayer(KnownLayer.Background);
      }
    }

    /// <summary>
    /// The registered source moves from the old path to the new one only when the new path is a KRL
    /// file; otherwise it stays unregistered. The module is then looked up again for the new path.
    /// </summary>
    protected override void OnFilePathChanged(string oldPath, string newPath) {
      IKrlSource source = KrlModelManager?.UnregisterSource(oldPath);
      if (source != null && newPath.IsKrlFile()) {
        KrlModelManager.RegisterSource(newPath, source);
      }
      base.OnFilePathChanged(oldPath, newPath);
      currentKrlModule = KrlModelManager?.GetModule(newPath, true);
    }

    /// <summary>
    /// Without EditorOptions, functions fold and folds are indented by default, while folds start
    /// open.
    /// </summary>
    protected override void OnFoldingStrategyChanged() {
      KrlFoldingStrategy strategy = FoldingStrategy as KrlFoldingStrategy;
      if (strategy != null) {
        strategy.FoldFunctions = EditorOptions == null || EditorOptions.FoldFunctions;
        strategy.IndentFolds = EditorOptions == null || EditorOptions.IndentFolds;
        strategy.FoldsClosedByDefault = EditorOptions != null && EditorOptions.FoldsClosedByDefault;
      }
      base.OnFoldingStrategyChanged();
    }

    /// <summary>
    /// Escape closes the provider popup, and the key still goes on to the base handler.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e) {
      if (e.Key == Key.Escape) {
        CloseToolTipPopup();
      }
      base.OnKeyDown(e);
    }

    /// <summary>
    /// Setting SeparateFunctions also makes sure the separator generator is registered; the
    /// formatter is rebuilt so a changed indentation string takes effect.
    /// </summary>
    protected override void OnOptionsChangedOverride(EditorOptions options) {
      SeparateFunctions = options.SeparateFunctions;
      FoldFunctions = options.FoldFunctions;
      IndentFolds = options.IndentFolds;
      ParseAfterCaretLineChanged = options.ParseAfterCaretLineChanged;
      FoldsClosedByDefault = options.FoldsClosedByDefault;
      AnalysisEnabled = options.EnableKrlAnalysis;
      EditorOptions.CopyPasteBehavior = options.CopyPasteBehavior;
      Formatter = new KrlFormatter { IndentString = Options.IndentationString, RemoveEmptyLinesWhenFormatting = true };
    }

    /// <summary>
    /// Ignored until the editor is loaded, matching Reparse.
    /// </summary>
    protected override void OnReparseNeeded() {
      if (!IsLoaded) {
        return;
      }
      editorParsingSource.RequestReparse();
      base.OnReparseNeeded();
    }

    /// <summary>
    /// Reads the model from currentKrlModule rather than from the sender, and the cast requires
    /// that model to be a KrlModel.
    /// </summary>
    protected virtual void OnParseCompleted(object sender, EventArgs e) {
      IKrlModel model = currentKrlModule?.Model;
      if (model != null) {
        UpdateComplete((KrlModel)model);
      }
    }

    /// <summary>
    /// Re-raises the parsing source's event with this editor as the sender.
    /// </summary>
    protected virtual void OnIsSynchronizedWithKrlModuleChanged(object sender, EventArgs e) {
      IsSynchronizedWithKrlModuleChanged?.Invoke(this, e);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// The module for FilePath taken from the model manager; it is null without a manager and is
    /// refreshed on each path change.
    /// </summary>
    IKrlModule currentKrlModule;
    readonly KrlEditorParsingSource editorParsingSource;
    IAnalyzerManager analyzerManager;

    /// <summary>
    /// Set false when a provider popup opens and true 400 ms after hovering stops; OnMouseMove
    /// closes the popup only while it is true.
    /// </summary>
    bool canBeClosed;
    bool closed;
    FunctionSepatatorElementGenerator functionSepatatorElementGenerator;

    /// <summary>
    /// True only when a debugger visualizer service exists and reports itself attached.
    /// </summary>
    protected bool IsDebuggerAttached {
      get {
        IDebuggerVisualizer debugger = GetService(typeof (IDebuggerVisualizer)) as IDebuggerVisualizer;
        return debugger != null && debugger.IsAttached;
      }
    }

    /// <summary>
    /// Data shown in the provider popup; it is subscribed to Changed while shown and disposed when
    /// replaced or when the popup closes.
    /// </summary>
    ToolTipData toolTipData;

    public static void LoadHighlightings() {
      LoadDefaultHighlighting(".src", "KRL.xshd");
    }

    /// <summary>
    /// Flags are tested in order, so Variable wins over Critical: a result typed Variable|Critical
    /// gets TransparentText.
    /// </summary>
    private static TextMarkerType GetMarkerType(AnalyserResultType resultType) {
      if ((resultType & AnalyserResultType.Variable) == AnalyserResultType.Variable) {
        return TextMarkerType.TransparentText;
      }
      if ((resultType & AnalyserResultType.Critical) == AnalyserResultType.Critical) {
        return TextMarkerType.RedBoldText;
      }
      return TextMarkerType.SquigglyUnderline;
    }

    [Conditional("DEBUG")]
    private void AttachIfDebug() {
      TextArea.Caret.PositionChanged += OnCaretPositionChanged;
    }

    /// <summary>
    /// Detaching and disposing the data stops OnToolTipDataChanged from putting content back into a
    /// closed popup.
    /// </summary>
    private void CloseToolTipPopup() {
      if (toolTipPopup == null) {
        return;
      }
      toolTipPopup.IsOpen = false;
      if (toolTipData != null) {
        toolTipData.Changed -= OnToolTipDataChanged;
        toolTipData.Dispose();
      }
      toolTipData = null;
    }

    private TextMarker CreateMarker(AnalyserResult result) {
      int offset = Document.GetOffset(result.Line, result.Column);
      int length = result.Length;
      if (result.EndLine.HasValue) {
        length = Document.GetLineByNumber(Math.Min(result.EndLine.Value, Document.LineCount)).EndOffset - offset;
      }
      else if (length <= 0) {
        length = Document.GetLineByNumber(result.Line).EndOffset - offset;
      }
      // Color, priority and thickness come from the per-type table, while the drawing style comes
      // from GetMarkerType.
      ResultInfo info = ResultInfos.GetInfo(result.ResultType);
      return new TextMarker(offset, length, result.Message) {
        Id = result.Analyser.Id,
        MarkerType = GetMarkerType(result.ResultType),
        Color = info.Color,
        Tag = result,
        Priority = info.Priority,
        Thickness = info.Thickness
      };
    }

    /// <summary>
    /// Returns null for positions that do not fit the document; callers skip null. Each marker gets
    /// a fresh Guid id and a fixed high priority.
    /// </summary>
    private TextMarker CreateMarker(Message message) {
      if (IsInRange(message.Line, message.Column, message.MakerLength)) {
        return new TextMarker(Document.GetOffset(message.Line, message.Column), message.MakerLength, message.Text) {
          MarkerType = TextMarkerType.SquigglyUnderline,
          Tag = message,
          Id = Guid.NewGuid().ToString(),
          Color = KnownMarkerColors.Error,
          Priority = 100000,
          Thickness = 1
        };
      }
      return null;
    }

    /// <summary>
    /// The first matching flag wins, in the order Style, Info, Error, Warning, so a Style|Error
    /// result is posted as Info.
    /// </summary>
    private Editors.Common.Events.MessageEventType CreateMessageEventType(AnalyserResult result) {
      if ((result.ResultType & AnalyserResultType.Style) == AnalyserResultType.Style) {
        return Editors.Common.Events.MessageEventType.Info;
      }
      if ((result.ResultType & AnalyserResultType.Info) == AnalyserResultType.Info) {
        return Editors.Common.Events.MessageEventType.Info;
      }
      if ((result.ResultType & AnalyserResultType.Error) == AnalyserResultType.Error) {
        return Editors.Common.Events.MessageEventType.Error;
      }
      if ((result.ResultType & AnalyserResultType.Warning) == AnalyserResultType.Warning) {
        return Editors.Common.Events.MessageEventType.Warning;
      }
      return Editors.Common.Events.MessageEventType.Unspecified;
    }

    /// <summary>
    /// Both creation and registration are guarded, so repeated calls from the constructor and the
    /// SeparateFunctions setter leave a single generator in the text view.
    /// </summary>
    private void EnsureFunctionSepatatorElementGenerator() {
      if (functionSepatatorElementGenerator == null) {
        functionSepatatorElementGenerator = new FunctionSepatatorElementGenerator(this);
      }
      if (!TextArea.TextView.ElementGenerators.Contains(functionSepatatorElementGenerator)) {
        TextArea.TextView.ElementGenerators.Add(functionSepatatorElementGenerator);
      }
    }

    /// <summary>
    /// Keeps references of the given data types that resolve to a non-local variable declared in
    /// this editor's module, one per name with case ignored, so "P1" and "p1" count once.
    /// </summary>
    private IList<IKrlIdentifierReference> FilterIdReferences(IEnumerable<IKrlIdentifierReference> references, IList<string> dataTypes) {
      IKrlModule module = GetModule();
      Dictionary<string, IKrlIdentifierReference> dictionary = new Dictionary<string, IKrlIdentifierReference>(StringComparer.InvariantCultureIgnoreCase);
      foreach (IKrlIdentifierReference reference in references) {
        string name = reference.Name;
        string data_type = reference.GetDataType().GetName();
        if (dataTypes.Any(t => string.Equals(t, data_type, StringComparison.InvariantCultureIgnoreCase))) {
          IKrlDeclaration declaration = reference.GetDeclaration();
          if (declaration != null && declaration.HasModule && declaration.Module == module && !dictionary.ContainsKey(name)) {
            IVariableDeclaration v = declaration as IVariableDeclaration;
            if (v != null && !v.IsLocal) {
              dictionary.Add(name, reference);
            }
          }
        }
      }
      return dictionary.Values.ToList();
    }

    /// <summary>
    /// Returns null when no model manager was available for this file.
    /// </summary>
    public IKrlModule GetModule() {
      return currentKrlModule;
    }

    /// <summary>
    /// The environment's handler is preferred; a KRL-specific handler is only created when the
    /// environment supplies none.
    /// </summary>
    private void InitContextMenuHandler() {
      ContextMenuHandler = EditorEnvironment.ContextMenuHandler;
      if (ContextMenuHandler == null) {
        ContextMenuHandler = new KrlContextMenuHandler(this);
      }
    }

    /// <summary>
    /// Columns are 1-based, so a span may end one past the last character: on a 10-character line,
    /// column 8 with length 3 gives 11 and fits, while length 4 gives 12 and does not. Lines below
    /// 1 are filtered out by MarkMessages before this runs.
    /// </summary>
    private bool IsInRange(int line, int column, int lentgh = 0) {
      int lines = Document.LineCount;
      if (lines <= 0 || lines < line) {
        return false;
      }
      int end = Document.GetLineByNumber(line).Length + 1;
      int sel_end = column + lentgh;
      if (end < sel_end) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reports true when the mouse lies to the right of the end of the line's visual text, so
    /// hovering past the end of a line shows nothing; any exception while measuring also counts as
    /// out of bounds.
    /// </summary>
    private bool IsOutOfTextBounds(TextViewPosition position, MouseEventArgs e) {
      try {
        Point p = e.GetPosition(TextArea.TextView);
        DocumentLine line = Document.GetLineByNumber(position.Line);
        VisualLine vl = TextArea.TextView.GetOrConstructVisualLine(line);
        if (vl.GetVisualPosition(vl.VisualLength, VisualYPosition.TextMiddle).X < p.X) {
          return true;
        }
        return false;
      }
      catch (Exception) {
        return true;
      }
    }

    /// <summary>
    /// The path must match exactly, with case, unlike the case-insensitive filter used for model
    /// errors in UpdateComplete.
    /// </summary>
    private bool IsValidResult(AnalyserResult result) {
      if (result.Line <= 0) {
        return false;
      }
      if (!FilePath.Equals(result.Path)) {
        return false;
      }
      if (result.Line > Document.LineCount) {
        return false;
      }
      return true;
    }

    private void LoadQuickFixSolvers() {
    }

    /// <summary>
    /// Runs the marking and the redraw on the UI thread; both Invoke calls block the analyzer's
    /// thread until they finish.
    /// </summary>
    private void MarkMessages(BackgroundAnalyser analyser) {
      if (Dispatcher.CheckAccess()) {
        MarkMessages(analyser.Results);
        RedrawVisualLinesSynchronized();
      }
      else {
        Dispatcher.Invoke(new Action<IEnumerable<AnalyserResult>>(MarkMessages), analyser.Results);
        Dispatcher.Invoke(new Action(RedrawVisualLinesSynchronized));
      }
    }

    /// <summary>
    /// All results are treated as coming from the analyzer of the first one: its old markers are
    /// queued for removal, the new valid ones are added, and the removal is committed in finally,
    /// so the old set is replaced even if creating a marker throws. An empty list returns early and
    /// leaves that analyzer's earlier markers in place.
    /// </summary>
    private void MarkMessages(IEnumerable<AnalyserResult> results) {
      if (results == null) {
        throw new ArgumentNullException("results");
      }
      List<AnalyserResult> r_list = results.ToList();
      if (r_list.Count <= 0) {
        return;
      }
      string id = r_list[0].Analyser.Id;
      MarkerRemovement removement = MarkerService.PrepareRemove(id);
      try {
        // Just take the results that are wihtin the range of lines
        foreach (AnalyserResult result in r_list.Where(IsValidResult)) {
          TextMarker marker = CreateMarker(result);
          MarkerService.AddMarker(marker);
        }
      }
      finally {
        removement.Commit();
        ContextActionsRenderer.Update();
      }
    }

    private void MarkMessages(IEnumerable<Message> messages) {
      foreach (Message message in messages) {
        if (message.Line <= 0) {
          continue;
        }
        TextMarker marker = CreateMarker(message);
        if (marker != null) {
          MarkerService.AddMarker(marker);
        }
      }
    }

    private void MarkMessagesSyncronized(IEnumerable<Message> messages) {
      if (Dispatcher.CheckAccess()) {
        MarkMessages(messages);
      }
      else {
        Dispatcher.Invoke(new Action<IEnumerable<Message>>(MarkMessages), messages);
      }
    }

    /// <summary>
    /// Senders that are not a BackgroundAnalyser are ignored; results are published to the message
    /// window even when they were too invalid to be marked.
    /// </summary>
    private void OnAnalyzerCompleted(object sender, EventArgs e) {
      BackgroundAnalyser analyser = sender as BackgroundAnalyser;
      if (analyser != null) {
        MarkMessages(analyser);
        PostAllAnalyserResults(analyser);
      }
    }

    private void OnCaretPositionChanged(object sender, EventArgs eventArgs) {}

    /// <summary>
    /// When there are no markers at the offset, or every marker is an exception result, the
    /// provider tooltip is tried; otherwise a marker tooltip listing those markers is shown.
    /// Calling All on an empty list yields true, which also lands in the provider branch.
    /// </summary>
    private void OnMouseHover(object sender, MouseEventArgs e) {
      Point pos = e.GetPosition(this);
      TextViewPosition? position = GetPositionFromPoint(pos);
      if (position.HasValue) {
        TextViewPosition p1 = position.Value;
        if (IsOutOfTextBounds(p1, e)) {
          return;
        }
        int offset = Document.GetOffset(new TextLocation(p1.Line, p1.Column));
        IList<TextMarker> markers = MarkerService.GetMarkers(offset);
        bool exOnly = markers.All(t => (t.Tag is AnalyserResult && ((AnalyserResult)t.Tag).ResultType == AnalyserResultType.Exception));
        if (markers.Count <= 0 | exOnly) {
          if (ToolTipProvider != null) {
            try {
              string word = DocumentUtilitites.GetWordUnderOffset(this, offset, GetWordParts());
              ToolTipInfo info = new ToolTipInfo {
                Line = p1.Line,
                Column = p1.Column,
                WordUnderMouse = word
              };
              if (ToolTipProvider.HasToolTip(info)) {
                // The previous data is detached and disposed before it is replaced; if the new
                // data has no content, the popup is not opened.
                if (toolTipData != null) {
                  toolTipData.Changed -= OnToolTipDataChanged;
                  toolTipData.Dispose();
                }
                toolTipData = ToolTipProvider.GetToolTip(info);
                if (toolTipData?.Content == null) {
                  return;
                }
                toolTipData.Changed += OnToolTipDataChanged;
                toolTipPopup.Child = toolTipData.Content;
                toolTipPopup.AllowsTransparency = true;
                toolTipPopup.Placement = PlacementMode.Mouse;
                // Keeps the freshly opened popup from being closed by the mouse movement that
                // immediately follows.
                canBeClosed = false;
                toolTipPopup.IsOpen = true;
                e.Handled = true;
              }
            }
            catch (Exception ex) {
              TraceLogger.Error(ex.ToString());
            }
          }
        }
        else {
          MarkerToolTip tip = new MarkerToolTip(markers);
          toolTip.Content = tip;
          toolTip.PlacementTarget = this;
          toolTip.IsOpen = true;
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// The marker tooltip closes at once, while the provider popup only becomes closable after a
    /// 400 ms delay.
    /// </summary>
    private void OnMouseHoverStopped(object sender, MouseEventArgs e) {
      toolTip.IsOpen = false;
      Invoker inv = new Invoker(() => { canBeClosed = true; }, TimeSpan.FromMilliseconds(400));
      inv.CallActionDelayed();
    }

    /// <summary>
    /// Positions are relative to the popup, and values at or below zero count as outside, so
    /// touching the left or top edge closes it.
    /// </summary>
    private void OnMouseMove(object sender, MouseEventArgs e) {
      if (toolTipPopup == null || !toolTipPopup.IsOpen) {
        return;
      }
      if (!canBeClosed) {
        return;
      }
      Point pos = e.GetPosition(toolTipPopup);
      if (pos.X <= 0 || pos.Y <= 0 || pos.X > toolTipPopup.ActualWidth || pos.Y > toolTipPopup.ActualHeight) {
        CloseToolTipPopup();
      }
    }

    /// <summary>
    /// Swaps the popup's child so updated content appears in place while the popup stays open.
    /// </summary>
    private void OnToolTipDataChanged(object sender, EventArgs e) {
      ToolTipData tooltip = sender as ToolTipData;
      if (tooltip == null) {
        return;
      }
      toolTipPopup.Child = tooltip.Content;
    }

    /// <summary>
    /// Publishes every result, including ones for other paths or lines that IsValidResult filtered
    /// out of the markers.
    /// </summary>
    private void PostAllAnalyserResults(BackgroundAnalyser analyser) {
      foreach (AnalyserResult r in analyser.Results) {
        Editors.Common.Events.MessageEventType type = CreateMessageEventType(r);
        MessageEvent.Publish(new MessageWindowEventArgs(r.Message, r.Path, r.Line, r.Column, r.Length) { MessageType = type });
      }
    }

    /// <summary>
    /// Model errors are always published with the Error type, whatever the message says.
    /// </summary>
    private void PostAllModelErrors(IEnumerable<Message> messages) {
      foreach (Message message in messages) {
        MessageWindowEventArgs args = new MessageWindowEventArgs(message.Text, message.File, message.Line, message.Column, message.MakerLength) {
          MessageType = Editors.Common.Events.MessageEventType.Error
        };
        MessageEvent.Publish(args);
      }
    }

    /// <summary>
    /// Nothing is redrawn while the text view's visual lines are not valid.
    /// </summary>
    private void RedrawVisualLines() {
      if (TextArea.TextView.VisualLinesValid) {
        foreach (VisualLine line in TextArea.TextView.VisualLines) {
          TextArea.TextView.Redraw(line);
        }
      }
    }

    /// <summary>
    /// Lets the redraw be requested from any thread by dispatching it synchronously to the UI
    /// thread.
    /// </summary>
    private void RedrawVisualLinesSynchronized() {
      if (Dispatcher.CheckAccess()) {
        RedrawVisualLines();
      }
      else {
        Dispatcher.Invoke(new Action(RedrawVisualLines));
      }
    }

    #endregion
  }
}
