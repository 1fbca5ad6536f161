using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using ICSharpCode.AvalonEdit.Document;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using LanviTix.Programming.Editor.Ui;
using LanviTix.Programming.Editor.Ui.ContextActions;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Editors.Clipboard;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Common.Snippets;
using BelneVel.Editors.InlineObjects;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Path = System.IO.Path;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

namespace LanviTix.Programming.Editor;

/// <summary>
/// Manages all KRL editors and the opened KRL files. Creates <see cref="SnippetManager" />,
/// <see cref="EditorMessageBox" />, <see cref="EditorContextMenuHandler" /> and
/// <see cref="EditorFileAccess" /> to receive the correct environment to perform
/// refactoring methods.
/// </summary>
[Export(typeof(IEditorEnvironment))]
[Export(typeof(ISimEditorEnvironment))]
public class EditorManager : ISimEditorEnvironment, IEditorEnvironment, IClipboardProvider, IContextActionsRendererProvider, IOptionsProvider
{
    /// <summary>
    /// The automatic synchronization component
    /// </summary>
    private readonly Lazy<IAutomaticProgramSynchronization> automaticProgramSynchronization;

    /// <summary>
    /// The context actions manager
    /// </summary>
    private readonly Lazy<IContextActionsManager> contextActionsManager;

    /// <summary>
    /// The context menu handler
    /// </summary>
    private readonly EditorContextMenuHandler contextMenuHandler;

    /// <summary>
    /// The dispatcher
    /// </summary>
    private readonly Dispatcher dispatcher;

    /// <summary>
    /// The dock window manager
    /// </summary>
    private readonly IDockAwareWindowManager dockWindowManager;

    /// <summary>
    /// The editor window model entries
    /// </summary>
    private readonly List<EditorWindowViewModel> editorWindowModels;

    /// <summary>
    /// The main editor handlers
    /// </summary>
    private readonly Dictionary<IProgramEditorContext, MainProgramEditorHandler> mainEditorHandlers;

    /// <summary>
    /// The message service.
    /// </summary>
    private readonly IMessageService messageService;

    /// <summary>
    /// Provides the currently active program managers
    /// </summary>
    private readonly IProgramManagerProvider programManagerProvider;

    /// <summary>
    /// The registered managers
    /// </summary>
    private readonly List<IProgramManager> registeredManagers;

    /// <summary>
    /// The simulation control
    /// </summary>
    private readonly ISimulationControl simulationControl;

    /// <summary>
    /// The snippet manager
    /// </summary>
    private readonly Lazy<ISnippetManager> snippetManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="EditorManager" /> class.
    /// </summary>
    /// <param name="messageService">The message service.</param>
    /// <param name="simulationControl">The simulation control.</param>
    /// <param name="dockWindowManager">The dock window manager.</param>
    /// <param name="krlModelManager">The KRL model manager.</param>
    /// <param name="contextActionsManager">The context actions manager</param>
    /// <param name="automaticProgramSynchronization">Handles the automatic synchonrization</param>
    /// <param name="eventAggregator">The shared event aggregator</param>
    /// <param name="debugManager">The debug manager</param>
    /// <param name="programManagerProvider">Provided access to the program managers</param>
    [ImportingConstructor]
    public EditorManager(IMessageService messageService, ISimulationControl simulationControl, IDockAwareWindowManager dockWindowManager, IKrlModelManager krlModelManager,
                         Lazy<IContextActionsManager> contextActionsManager, Lazy<IAutomaticProgramSynchronization> automaticProgramSynchronization,
                         IEventAggregator eventAggregator, IDebugManager debugManager, IProgramManagerProvider programManagerProvider)
    {
        this.messageService = messageService;
        this.simulationControl = simulationControl;
        this.dockWindowManager = dockWindowManager;
        this.contextActionsManager = contextActionsManager;
        this.automaticProgramSynchronization = automaticProgramSynchronization;
        this.programManagerProvider = programManagerProvider;
        // The dispatcher is captured here. Later handlers use it to marshal work onto the UI
        // thread.
        dispatcher = Application.Current.Dispatcher;

        KrlModelManager = krlModelManager;
        EventAggregator = eventAggregator;
        DebugManager = debugManager;
        registeredManagers = new List<IProgramManager>();

        editorWindowModels = new List<EditorWindowViewModel>(3);

        mainEditorHandlers = new Dictionary<IProgramEditorContext, MainProgramEditorHandler>(3);

        var analyzerManager = new AnalyserManager();
        analyzerManager.LoadAnalysers(LoadAnalyzerTypes(), new AnalyserSettings());
        AnalyzerManager = analyzerManager;

        //The refactoring manager uses the editor manager for his last three parameters,
        //but the editor manager is also created by dependency injection.
        //Therefore these have to be called after the construction of the editor manager
        FileAccess = new EditorFileAccess(this);
        InlineObjectFactory = new InlineObjectFactory();
        RefactoringManager = new RefactoringManager(this, KrlModelManager, FileAccess);

        // The clipboard manager is created with a capacity of 10.
        ClipboardManager = new ClipboardManager(10);

        contextMenuHandler = new EditorContextMenuHandler(this);
        // Snippets are loaded from disk on first use. Creation is serialized so that concurrent
        // callers share a single manager.
        snippetManager = new Lazy<ISnippetManager>(CreateSnippetManager, LazyThreadSafetyMode.ExecutionAndPublication);

        dockWindowManager.DockPaneClosing += OnDockPaneClosing;

        Options = CreateOptions();

        RegisterProgramManagerEvents();
        programManagerProvider.ManagersChanged += OnManagersChanged;
    }

    /// <inheritdoc cref="IOptionsProvider.GetOptions" />
    public EditorOptions GetOptions(LandaliaTextEditor editor) => Options;

    /// <inheritdoc cref="IOptionsProvider.SaveOptions" />
    public void SaveOptions(EditorOptions options)
    {
    }

    /// <summary>
    /// Creates the main program editor.
    /// </summary>
    /// <param name="programEditorContext">The program editor context.</param>
    /// <returns>The <see cref="MainProgramEditorHandler" /> instance</returns>
    public System.Windows.UIElement CreateMainProgramEditor(IProgramEditorContext programEditorContext)
    {
        var editor = new MainProgramEditorHandler(programEditorContext);
        // Add throws if the context already has a handler. Each context needs
        // ReleaseMainProgramEditor before it can be created again.
        mainEditorHandlers.Add(programEditorContext, editor);

        return editor.Viewer;
    }

    /// <summary>
    /// Releases the main program editor.
    /// </summary>
    /// <param name="programEditorContext">The program editor context.</param>
    public void ReleaseMainProgramEditor(IProgramEditorContext programEditorContext)
    {
        if (!mainEditorHandlers.TryGetValue(programEditorContext, out var editorHandler))
        {
            return;
        }

        // The handler is disposed before it is removed. After this its editors no longer appear in
        // Editors.
        editorHandler.Dispose();
        mainEditorHandlers.Remove(programEditorContext);
    }

    /// <summary>
    /// Opens the file identified by the given path and navigates to the specified position in the editor if the position
    /// is not null.
    /// </summary>
    /// <param name="filePath">The path to the file</param>
    /// <param name="info">The position to navigate to</param>
    /// <returns>The opened editor or null if it was not possible to open the file</returns>
    public LandaliaTextEditor? Open(string filePath, NavigationInfo? info)
    {
        var editor = GetEditor(filePath);
        if (editor == null)
        {
            var file = GetFile(filePath);
            if (file != null)
            {
                editor = Open(file);
            }
        }

        if (editor != null)
        {
            Activate(editor);
            Navigate(editor, info);
        }

        return editor;
    }

    /// <summary>
    /// Activates the specified editor and navigates to the specified position in the editor
    /// if the position is not null.
    /// </summary>
    /// <param name="editorToActivate">The editor to activate</param>
    /// <returns>True if editor was foundable</returns>
    public bool Activate(LandaliaTextEditor editorToActivate)
    {
        // SetActiveEditor already assigns CurrentEditor. The assignment that follows repeats it
        // with the same value.
        SetActiveEditor(editorToActivate);
        CurrentEditor = editorToActivate;

        // An editor hosted by a main handler is activated there and never looked up among the dock
        // panes.
        foreach (var editorHandler in mainEditorHandlers.Values)
        {
            if (editorHandler.IsMainEditor(editorToActivate))
            {
                return editorHandler.Activate(editorToActivate);
            }
        }

        var contentPane = GetContentPaneForEditor(editorToActivate);
        if (contentPane != null)
        {
            // A hidden pane is made visible first, so that activating it brings the editor into
            // view.
            contentPane.Visibility = Visibility.Visible;
            contentPane.Activate();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Activates the editor specified by the given path.
    /// </summary>
    /// <param name="path">The path identifying the editor to activate</param>
    /// <returns>True if the path was valid and the editor was activated, false otherwise</returns>
    public bool Activate(string path)
    {
        var editor = GetEditor(path);
        if (editor == null)
        {
            return false;
        }

        return Activate(editor);
    }

    /// <summary>
    /// Closes the editor identified by the given path.
    /// </summary>
    /// <param name="path">The path identifying the editor to close</param>
    public void Close(string path)
    {
        var editor = GetEditor(path);
        if (editor == null)
        {
            return;
        }

        GetContentPaneForEditor(editor)?.ExecuteCommand(ContentPaneCommands.Close);
    }

    /// <summary>
    /// Shows the given window as a dialog.
    /// </summary>
    /// <param name="window">The window to show</param>
    public bool? ShowDialog(Window window)
    {
        return window.ShowDialog();
    }

    /// <summary>
    /// Gets the editor for the specified path.
    /// </summary>
    /// <param name="path">The path</param>
    public LandaliaTextEditor? GetEditor(string path)
    {
        // Paths are compared ignoring case. The first match in Editors wins, and main-pane editors
        // are listed before floating ones.
        return Editors.FirstOrDefault(e => path.Equals(e.FilePath, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Provides the snippet manager
    /// </summary>
    public ISnippetManager GetSnippetManager()
    {
        return snippetManager.Value;
    }

    /// <summary>
    /// Provides all context action providers
    /// </summary>
    public IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension)
    {
        return contextActionsManager.Value.GetContextActionProviders(extension);
    }

    /// <summary>
    /// Gets the context menu handler.
    /// </summary>
    public IContextMenuHandler ContextMenuHandler => contextMenuHandler;

    /// <summary>
    /// Gets the message box.
    /// </summary>
    /// <returns>The message box</returns>
    public IMessageBox GetMessageBox()
    {
        return new EditorMessageBox();
    }

    /// <summary>
    /// Gets the currently active editor
    /// </summary>
    public LandaliaTextEditor? CurrentEditor { get; private set; }

    /// <summary>
    /// Gets the editors.
    /// </summary>
    /// <value>The editors.</value>
    public IEnumerable<LandaliaTextEditor> Editors
    {
        get
        {
            foreach (var editorHandler in mainEditorHandlers.Values)
            {
                foreach (var editor in editorHandler.GetEditors())
                {
                    yield return editor;
                }
            }

            foreach (var editor in AdditionalEditors)
            {
                yield return editor;
            }
        }
    }

    /// <summary>
    /// Gets the model manager.
    /// </summary>
    /// <value>The model manager.</value>
    public IKrlModelManager KrlModelManager { get; }

    /// <summary>
    /// Gets the inline object factory.
    /// </summary>
    /// <value>The inline object factory.</value>
    public IInlineObjectFactory InlineObjectFactory { get; }

    /// <summary>
    /// Gets the refactoring manager.
    /// </summary>
    /// <value>The refactoring manager.</value>
    public IRefactoringManager RefactoringManager { get; }

    /// <summary>
    /// Gets the online code analyser manager.
    /// </summary>
    /// <value>The analyser manager.</value>
    public IAnalyzerManager AnalyzerManager { get; }

    /// <summary>
    /// The shared event aggregator
    /// </summary>
    public IEventAggregator EventAggregator { get; }

    /// <summary>
    /// The debug manager
    /// </summary>
    public IDebugManager DebugManager { get; }

    /// <summary>
    /// Returns an file accessor based on the currently loaded Krl files.
    /// </summary>
    public IFileAccess FileAccess { get; }

    /// <summary>
    /// Initializes the given editor.
    /// </summary>
    /// <param name="editor">The editor to initialize.</param>
    public void InitializeEditor(LandaliaTextEditor editor)
    {
        contextMenuHandler.Register(editor);
    }

    /// <summary>
    /// Sets the given editor as current active editor.
    /// </summary>
    /// <param name="editor">The new active editor.</param>
    public void SetActiveEditor(LandaliaTextEditor? editor)
    {
        // The previous editor is deactivated before the new one is activated. Passing null only
        // deactivates the current editor.
        CurrentEditor?.OnDeactivate();

        CurrentEditor = editor;

        CurrentEditor?.OnActivated();
    }

    /// <inheritdoc cref="IClipboardProvider.Show" />
    void IClipboardProvider.Show()
    {
    }

    /// <inheritdoc cref="IClipboardProvider.ClipboardManager" />
    public IClipboardManager ClipboardManager { get; }

    /// <summary>
    /// Provides an renderer for the context actions
    /// </summary>
    /// <param name="landaliaTextEditor">The current landalia text editor</param>
    /// <param name="providers">The available context actions providers</param>
    /// <returns>An context actions renderer instance</returns>
    public IContextActionsRenderer CreateRenderer(LandaliaTextEditor landaliaTextEditor, IEnumerable<IContextActionsProvider> providers)
    {
        return new SimContextActionsRenderer(landaliaTextEditor, providers);
    }

    /// <summary>
    /// Gets the editors not shown in a main editor tab rather than the dock manager.
    /// </summary>
    /// <value>The additional editors</value>
    public IEnumerable<LandaliaTextEditor> AdditionalEditors
    {
        get { return editorWindowModels.Select(viewModel => viewModel.CurrentFileEditor.GetCurrentEditor()); }
    }

    /// <summary>
    /// Gets a valid options object.
    /// </summary>
    /// <value>The options object</value>
    public EditorOptions Options { get; }

    /// <summary>
    /// Provides access to the file object identified by the given path
    /// </summary>
    /// <param name="filePath">The path of the file</param>
    /// <returns>An instance of the file or null if not found</returns>
    public IKrlFile? GetFile(string filePath)
    {
        DeterminePathParts(filePath, out var fileSystemIdentifier, out var fileSystemPath);

        var fileSystem = GetFileSystem(fileSystemIdentifier);

        // A path that names only a file system passes a null inner path to Root.GetFile.
        var result = fileSystem?.Root.GetFile(fileSystemPath);
        if (result != null)
        {
            return result;
        }

        // The fallback to an operate module is only tried when the file system exists and the path
        // is for one. Any other unknown path yields null.
        return fileSystem is not null && SystemModule.IsOperate(filePath) ? GetOperateFile(fileSystem, filePath, fileSystemPath) : null;
    }

    private static EditorOptions CreateOptions()
    {
        // The shared defaults are cloned so that setting UseEnterToComplete does not change
        // EditorOptions.DefaultOptions.
        var defaultOptions = (EditorOptions)EditorOptions.DefaultOptions.Clone();
        defaultOptions.UseEnterToComplete = true;

        return defaultOptions;
    }

    /// <summary>
    /// Loads the types of the analyzers.
    /// </summary>
    /// <returns>List of the analyzers</returns>
    private static IEnumerable<Type> LoadAnalyzerTypes()
    {
        var baseType = typeof(BackgroundAnalyser);
        var assembly = typeof(AnalyserManager).Assembly;

        // Every type in the analyser assembly that can be assigned to BackgroundAnalyser is
        // yielded, including the base type itself if it matches.
        foreach (var type in assembly.GetTypes().Where(type => baseType.IsAssignableFrom(type)))
        {
            yield return type;
        }
    }

    /// <summary>
    /// Changes the name property of the KRL file.
    /// </summary>
    /// <param name="newPath">The new path</param>
    private void ChangeFileContentName(string newPath)
    {
        var fileContent = FileAccess.GetText(newPath);
        if (fileContent == null)
        {
            return;
        }

        var change = ComputeNameChange(newPath, new TextDocument(fileContent));
        if (change != null)
        {
            // The text is read from the new path, so this must run after the editor's FilePath has
            // been updated to the new location.
            RefactoringManager.MakeChanges(new[] { change }, true, true, false);
        }
    }

    /// <summary>
    /// Changes the moved KRL file path
    /// </summary>
    /// <param name="program">The associated program</param>
    /// <param name="krlFile">the KRL file that was moved</param>
    /// <param name="oldModelManagerPath">
    /// The previous model manager path needed to be able to... you don't need to know we have
    /// a architecture that was not initially designed to handle file removal
    /// </param>
    private void ChangeMovedKrlFile(IManagedProgram program, IKrlFile krlFile, string oldModelManagerPath)
    {
        var krlEditor = GetEditor(oldModelManagerPath);

        if (krlEditor != null)
        {
            // The editor is found under the old path and then rebound to the new one. Until this
            // runs, GetEditor with the new path returns null.
            krlEditor.FilePath = krlFile.GetModelManagerPath();

            // Forces a redraw of elements that relate to the file name, such as the Decalration tab
            krlEditor.TextArea.TextView.InvalidateLayer(ICSharpCode.AvalonEdit.Rendering.KnownLayer.Background);
        }

        // A program that is not Healthy gets its DEF name rewritten to match the new file name. A
        // Healthy program keeps its text unchanged.
        if (program.SynchronizationState != SynchronizationState.Healthy)
        {
            ChangeFileContentName(krlFile.GetModelManagerPath());
        }
    }

    /// <summary>
    /// Closes any editor associated with the given program
    /// </summary>
    /// <param name="managedProgram">The program whose editors we want to close</param>
    private void CloseEditors(IManagedProgram managedProgram)
    {
        if (managedProgram.KrlSourceFile is not null)
        {
            var editor = GetEditor(managedProgram.KrlSourceFile.GetModelManagerPath());
            if (editor is not null)
            {
                CloseEditor(editor, true, false);
            }
        }

        if (managedProgram.KrlDatFile is not null)
        {
            var editor = GetEditor(managedProgram.KrlDatFile.GetModelManagerPath());
            if (editor is not null)
            {
                CloseEditor(editor, true, false);
            }
        }
    }

    /// <summary>
    /// Closes the given editor
    /// </summary>
    /// <param name="editor">The editor view model to close</param>
    /// <param name="requestForSave">If true, request for saving any unsaved changes</param>
    /// <param name="allowCancel">
    /// If true, request for saving will allow cancellation of close; otherwise, request for saving will
    /// forbid cancellation
    /// </param>
    private void CloseEditor(EditorWindowViewModel editor, bool requestForSave, bool allowCancel)
    {
        CloseEditor(editor.CurrentFileEditor.GetCurrentEditor(), requestForSave, allowCancel);
    }

    /// <summary>
    /// Closes the given editor
    /// </summary>
    /// <param name="editor">The editor to close</param>
    /// <param name="requestForSave">If true, request for saving any unsaved changes</param>
    /// <param name="allowCancel">
    /// If true, request for saving will allow cancellation of close; otherwise, request for saving will
    /// forbid cancellation
    /// </param>
    private void CloseEditor(LandaliaTextEditor editor, bool requestForSave, bool allowCancel)
    {
        var contentPane = GetContentPaneForEditor(editor);

        if (contentPane != null)
        {
            var model = (EditorWindowViewModel)contentPane.DataContext;
            // The view model is closed, with its save prompt, before the pane is closed. The pane
            // close raises OnDockPaneClosing, which skips the model once its removal here has run.
            // The return value of Close is ignored, so the pane always closes, even when
            // allowCancel is true.
            model.Close(requestForSave, allowCancel);

            contentPane.ExecuteCommand(ContentPaneCommands.Close);
            editorWindowModels.Remove(model);
        }
    }

    /// <summary>
    /// Computes the name change.
    /// </summary>
    /// <param name="newPath">The new path</param>
    /// <param name="textDocument">The text document</param>
    /// <returns>A ReplaceChange or an empty change</returns>
    private ChangeBase? ComputeNameChange(string newPath, TextDocument textDocument)
    {
        foreach (var documentLine in textDocument.Lines)
        {
            var lineText = textDocument.GetText(documentLine);

            var match = KrlRegex.DefLine.Match(lineText);
            if (match.Success)
            {
                var fileName = Path.GetFileNameWithoutExtension(newPath);

                var defName = match.Groups["Name"];
                if (string.Equals(defName.Value, fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The DEF name already equals the file name, ignoring case, so an empty change
                    // is returned rather than null. Null means the text has no DEF line at all.
                    return ChangeBase.GetEmpty(newPath);
                }

                // The column passed here is one-based, so the zero-based match index is shifted by
                // one. For a name match at index 4, the replacement starts at column 5 and spans
                // the old name's length.
                return new ReplaceChange(newPath, documentLine.LineNumber, defName.Index + 1, defName.Length, fileName);
            }
        }

        return null;
    }

    /// <summary>
    /// Creates the snippet manager.
    /// </summary>
    /// <returns>The snippet manager</returns>
    private ISnippetManager CreateSnippetManager()
    {
        var manager = new SnippetManager();
        var snippetsFolder = Path.Combine(PathUtility.GetAppSettingPath("MyDocumentsProductFolder"), "My Templates", "KRL", "Code Snippets");

        manager.ExtractSnippets(snippetsFolder, false);
        manager.LoadSnippets(snippetsFolder);

        manager.LoadingError += (sender, e) => { messageService.AppendMessage(e.Message, MessageLevel.Error); };
        manager.ImportConflict += (sender, e) =>
        {
            var title = Resources.SnippetAlreadyExistsTitle;
            var text = string.Format(Resources.SnippetAlreadyExistsMessage, Path.GetFileName(e.FilePath));
            var result = GetMessageBox().Show(text, title, MessageType.Question, MessageButton.YesNo);

            e.Cancel = result != MessageResult.Yes;
        };
        return manager;
    }

    /// <summary>
    /// Splits the given path into file system identifier and file system path
    /// </summary>
    /// <param name="path">The path to be split</param>
    /// <param name="fileSystemIdentifier">The file system identifier</param>
    /// <param name="fileSystemPath">The file system path relative to the file system root, if the path only refers to the file system itself; <c>null</c></param>
    private void DeterminePathParts(string path, out string fileSystemIdentifier, out string? fileSystemPath)
    {
        if (path == null)
        {
            throw new ArgumentNullException(nameof(path));
        }

        var index = path.IndexOf('/');
        if (index < 0)
        {
            // A forward slash takes precedence, and the backslash is only looked for when there is
            // no '/'. In a mixed path the first '/' is therefore the split point, even if a '\'
            // comes before it.
            index = path.IndexOf('\\');
        }

        if (index < 0)
        {
            // A path with no separator names a whole file system. The caller then gets a null
            // inner path.
            fileSystemIdentifier = path;
            fileSystemPath = null;
            return;
        }

        if (path.IndexOf("\\ExternalFiles", StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            // Moves the split point past the "\ExternalFiles" segment, so for
            // "Store\ExternalFiles\a.src" the identifier is "Store\ExternalFiles" and the inner
            // path is "a.src". This only works when the first separator sits right before
            // "\ExternalFiles".
            index += "\\ExternalFiles".Length;
        }

        fileSystemIdentifier = path.Substring(0, index);
        // A path that ends right at the split point, such as "Store\ExternalFiles", refers to the
        // file system alone and has no inner path.
        if (path.Length <= index)
        {
            fileSystemPath = null;
            return;
        }

        var innerPath = path.Substring(index + 1).TrimStart('/', '\\');
        // A leading "KRC\" is dropped so that the inner path is relative to the file system root.
        // For example "KRC\R1\a.src" becomes "R1\a.src". The check is case-sensitive and only
        // matches a backslash.
        fileSystemPath = innerPath.StartsWith(@"KRC\") ? innerPath.Substring(4) : innerPath;
    }

    /// <summary>
    /// Expands the involved foldings.
    /// </summary>
    /// <param name="landaliaTextEditor">The text editor</param>
    /// <param name="info">The navigation info.</param>
    private void ExpandInvolvedFoldings(LandaliaTextEditor landaliaTextEditor, NavigationInfo info)
    {
        try
        {
            var foldingManager = landaliaTextEditor.GetService<LandaliaFoldingManager>();
            if (foldingManager == null)
            {
                return;
            }

            // A column of zero or less is treated as column 1, so a line-only position still maps
            // to a valid offset.
            var offset = landaliaTextEditor.Document.GetOffset(info.Line, info.Column > 0 ? info.Column : 1);
            var foldings = foldingManager.GetFoldingsContaining(offset);
            foreach (var folding in foldings)
            {
                folding.IsFolded = false;
            }
        }
        catch
        {
            // If an error occures while expandaing all foldings we ignore it.
        }
    }

    /// <summary>
    /// Gets the content pane for editor.
    /// </summary>
    /// <param name="landaliaTextEditor">The landalia text editor.</param>
    /// <returns>The content pane</returns>
    private ContentPane? GetContentPaneForEditor(LandaliaTextEditor landaliaTextEditor)
    {
        // Only visible panes are searched, so an editor in a hidden pane is not found here.
        foreach (var pane in dockWindowManager.DockManager.GetPanes(PaneNavigationOrder.VisibleOrder))
        {
            if (pane.DataContext is EditorWindowViewModel model && model.CurrentFileEditor.GetCurrentEditor() == landaliaTextEditor)
            {
                return pane;
            }
        }

        return null;
    }

    /// <summary>
    /// Retrieves the KRL file system associated with the given identifier; null if no matching file system is registered
    /// </summary>
    /// <param name="fileSystemIdentifier">The identifier</param>
    /// <returns>The requested file system</returns>
    private IKrlFileSystem GetFileSystem(string fileSystemIdentifier)
    {
        return programManagerProvider.GetAllManagers().FirstOrDefault(manager => string.Equals(manager.KrlFileSystem.Id, fileSystemIdentifier, StringComparison.InvariantCultureIgnoreCase))?.KrlFileSystem;
    }

    /// <summary>
    /// Retrieves the file representation for an Op:Ux operate module file
    /// </summary>
    /// <param name="fileSystem">The file system to which the file belongs</param>
    /// <param name="filePath">The path of th file</param>
    /// <param name="fileSystemPath">The path of the file relative to the file system</param>
    /// <returns>The krl file or null if the requested operate file could not be determined</returns>
    private IKrlFile? GetOperateFile(IKrlFileSystem fileSystem, string filePath, string fileSystemPath)
    {
        var fileName = Path.GetFileName(filePath);

        var systemModuleProvider = KrlModelManager.GetModel(filePath)?.Model?.SystemModulesProvider;
        // Module names are compared ordinally ignoring case, against the bare file name without
        // its folder.
        var systemModule = systemModuleProvider?.GetSystemModules().FirstOrDefault(x => string.Equals(x.ModuleName, fileName, StringComparison.OrdinalIgnoreCase));

        return systemModule is null ? null : new OperateKrlFile(fileSystem, fileSystemPath, systemModule);
    }

    /// <summary>
    /// Navigates the specified editor.
    /// </summary>
    /// <param name="editor">The editor.</param>
    /// <param name="navigationInfo">The navigation info.</param>
    private void Navigate(LandaliaTextEditor editor, NavigationInfo? navigationInfo)
    {
        if (navigationInfo == null)
        {
            return;
        }

        // The folds around the target are opened so that the caret and selection land on visible
        // text.
        editor.FoldsClosedByDefault = false;
        ExpandInvolvedFoldings(editor, navigationInfo);

        editor.Focus();
        editor.ScrollTo(navigationInfo.Line, navigationInfo.Column);
        editor.TextArea.Caret.Line = navigationInfo.Line;
        editor.TextArea.Caret.Column = navigationInfo.Column;
        // A length of zero only places the caret. Any other length also selects text from the
        // target position.
        if (navigationInfo.Lentgh != 0)
        {
            editor.Select(navigationInfo.Line, navigationInfo.Column, navigationInfo.Lentgh);
        }
    }

    /// <summary>
    /// Registers the program manager events
    /// </summary>
    private void RegisterProgramManagerEvents()
    {
        // Listen for move changes in the file system
        foreach (var manager in programManagerProvider.Managers)
        {
            manager.ProgramMoved += OnProgramMoved;
            manager.ActiveProgramChanged += OnActiveProgramChanged;
            manager.Disposed += OnProgramManagerDisposed;
            registeredManagers.Add(manager);
        }
    }

    /// <summary>
    /// Unregisters the program manager events
    /// </summary>
    private void UnregisterProgramManagerEvents()
    {
        foreach (var manager in registeredManagers)
        {
            manager.ProgramMoved -= OnProgramMoved;
            manager.ActiveProgramChanged -= OnActiveProgramChanged;
            manager.Disposed -= OnProgramManagerDisposed;
        }

        registeredManagers.Clear();
    }

    /// <summary>
    /// Called when [active program changed].
    /// </summary>
    /// <param name="sender">The program manager</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void OnActiveProgramChanged(object? sender, EventArgs e)
    {
        var newProgram = ((IProgramManager?)sender)!.ActiveProgram;

        // The editors of the newly active program are closed, not those of the previous one.
        // Main-pane editors are unaffected because only floating editor windows are tracked here.
        if (editorWindowModels.Count > 0 && newProgram is not null)
        {
            // Mysteriously needs to be done on the UI thread - otherwise, closing the editor doesn't actually work and we get 100s of EditorWindowViewModel.PropertyChanged events stacking up (crashing the sim).
            dispatcher.Invoke(delegate
                              {
                                  CloseEditors(newProgram);
                              });
        }
    }

    /// <summary>
    /// Called when [dock pane closing].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void OnDockPaneClosing(object? sender, PaneClosingEventArgs e)
    {
        var contentPane = (ContentPane)e.Source;

        if (contentPane.DataContext is EditorWindowViewModel model)
        {
            // The pane is removed rather than hidden, so a closed editor is not kept by the dock
            // manager.
            contentPane.CloseAction = PaneCloseAction.RemovePane;
            // Closing with a save prompt that can be cancelled. A cancelled prompt keeps the pane
            // open and its model registered.
            if (!model.Close(true, true))
            {
                e.Cancel = true;
                e.Handled = true;
            }
            else
            {
                // The model is dropped only once closing has gone ahead, so AdditionalEditors no
                // longer lists the editor.
                editorWindowModels.Remove(model);
            }
        }
    }

    /// <summary>
    /// Called when one of the <see cref="IProgramManager" />s have been replaced
    /// </summary>
    /// <param name="sender">The <see cref="IProgramManagerProvider" /> reporting the change</param>
    /// <param name="e">Event arguments</param>
    private void OnManagersChanged(object? sender, ProgramManagersChangedEventArgs e)
    {
        // Handlers are removed from the old managers before being attached to the new set. This
        // stops any manager from firing them twice.
        UnregisterProgramManagerEvents();
        RegisterProgramManagerEvents();
    }

    /// <summary>
    /// Called when a KRL program is moved in the file system, on either store
    /// </summary>
    /// <param name="sender">The program manager for the store whose file has changed</param>
    /// <param name="e">Event arguments</param>
    private void OnProgramMoved(object? sender, ManagedProgramMovedEventArgs e)
    {
        if (e.Program.KrlSourceFile is not null)
        {
            ChangeMovedKrlFile(e.Program, e.Program.KrlSourceFile, e.OldSrcModelManagerPath);
        }

        if (e.Program.KrlDatFile is not null)
        {
            ChangeMovedKrlFile(e.Program, e.Program.KrlDatFile, e.OldDatModelManagerPath);
        }
    }

    /// <summary>
    /// Called when a program manager is disposed (normally because a SIM file was closed),
    /// so any open editors should be closed rather than crashing trying to access a dead
    /// store
    /// </summary>
    /// <param name="sender">The program store being disposed</param>
    /// <param name="e">Event arguments</param>
    private void OnProgramManagerDisposed(object? sender, EventArgs e)
    {
        var mgr = (IProgramManager)sender!;
        // The list is copied first because CloseEditor removes entries from editorWindowModels
        // while the loop runs.
        var toClose = editorWindowModels.Where(s => mgr == s.Manager).ToList();
        if (toClose.Count == 0)
        {
            return; // No editors to close
        }

        // Mysteriously needs to be done on the UI thread - otherwise, closing the editor doesn't actually work and we get 100s of EditorWindowViewModel.PropertyChanged events stacking up (crashing the sim).
        dispatcher.Invoke(delegate
                          {
                              foreach (var range in toClose)
                              {
                                  // A store that is being disposed cannot save, so no save prompt
                                  // is shown and the close cannot be cancelled.
                                  CloseEditor(range, false, false);
                              }
                          });
    }

    /// <summary>
    /// Opens the specified file in an editor
    /// </summary>
    /// <param name="file">The file to open</param>
    /// <returns>The editor containing the opened file, or null if the file could not be opened</returns>
    private LandaliaTextEditor? Open(IKrlFile file)
    {
        // Panes and view models must be created on the UI thread. Invoke returns the result to
        // callers on any thread.
        return dispatcher.Invoke(() =>
                                 {
                                     // The file is only opened when one of the current managers
                                     // owns its file system. Otherwise null is returned and no
                                     // window is created.
                                     var manager = programManagerProvider.Managers.FirstOrDefault(f => f.KrlFileSystem == file.FileSystem);
                                     if (manager is null)
                                     {
                                         return null;
                                     }

                                     var program = programManagerProvider.GetManagedProgram(file);
                                     var viewModel = new EditorWindowViewModel(file, program, manager, simulationControl, this, automaticProgramSynchronization.Value);

                                     dockWindowManager.ShowFloatingWindow("KrlFile", viewModel, new Size(600, 600));
                                     // The model is registered after the window is shown. This
                                     // puts it into AdditionalEditors and into the lookups by pane
                                     // and by store.
                                     editorWindowModels.Add(viewModel);

                                     return viewModel.CurrentFileEditor.GetCurrentEditor();
                                 });
    }
}
