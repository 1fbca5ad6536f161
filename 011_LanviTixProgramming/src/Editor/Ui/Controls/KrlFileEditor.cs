/*
 * Hosts one KRL text editor inside a templated WPF control and keeps it in step with a KRL file,
 * the program it belongs to and a simulation. Load and Close set the public read-only properties,
 * and RefreshEditor copies them into private snapshot fields, moves the file system and program
 * event handlers to the new objects, and builds a fresh KrlEditor, disposing the previous one.
 * File system change events reload the text when automatic reload is on, and the program's
 * synchronization state shows or hides a dimming overlay. The simulation control's state decides
 * read-only mode, the debugger visualizer and the variable value tooltips, and Save writes the
 * text back while ignoring the change notification it causes.
 */
using System;
using System.ComponentModel;
using System.IO;
using Caliburn.Micro;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Rendering;
using Landalia.Logging;
using LanviTix.Programming.Editor.Ui.Debugger;
using LanviTix.Programming.Editor.Ui.Renderer;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Properties;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Common.Sidebars.IconBar;
using BelneVel.Editors.Debugging;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.CompletionData;
using BelneVel.Editors.Krl.Folding;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    /// <summary>
    /// A lookless control: the static constructor overrides DefaultStyleKey, so a style keyed by
    /// this type supplies the template, which is expected to hold a ContentControl named
    /// contentControl and a Rectangle named outOfDateOverlay. If either part is absent, the editor
    /// is not placed or the overlay is not updated.
    /// </summary>
    public class KrlFileEditor : System.Windows.Controls.Control
    {
        /// <summary>
        ///     Identifies the <see cref="KrlTextChanged" /> routed event.
        /// </summary>
        public static readonly System.Windows.RoutedEvent KrlTextChangedEvent;

        /// <summary>
        ///     Identifies the <see cref="IsReadOnly" /> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsReadOnlyProperty;

        /// <summary>
        ///     The internal key of the dependency property that returns the current file.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey KrlFilePropertyKey;

        /// <summary>
        ///     The public <see cref="KrlFile" /> dependency property.
        /// </summary>
        public static System.Windows.DependencyProperty KrlFileProperty;

        /// <summary>
        ///     Identifies the <see cref="SimulationControl" /> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SimulationControlProperty;

        /// <summary>
        ///     Identifies the <see cref="AutomaticFileReload" /> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AutomaticFileReloadProperty;

        /// <summary>
        ///     The internal key of the dependency property that returns the current editor environment.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey EditorEnvironmentPropertyKey;

        /// <summary>
        ///     The public <see cref="EditorEnvironment" /> dependency property.
        /// </summary>
        public static System.Windows.DependencyProperty EditorEnvironmentProperty;

        /// <summary>
        ///     The internal key of the dependency property that returns the associated program.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey ProgramPropertyKey;

        /// <summary>
        ///     The public <see cref="Program" /> dependency property.
        /// </summary>
        public static System.Windows.DependencyProperty ProgramProperty;

        /// <summary>
        ///     The internal key of the dependency property, that returns if the simulation is running and the editor is in
        ///     read-only mode.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey IsSimulationRunningPropertyKey;

        /// <summary>
        ///     The public <see cref="IsSimulationRunning" /> dependency property.
        /// </summary>
        public static System.Windows.DependencyProperty IsSimulationRunningProperty;

        /// <summary>
        ///     The internal key of the dependency property that returns if the editor content is changed.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey ChangedPropertyKey;

        /// <summary>
        ///     The public <see cref="Changed" /> dependency property.
        /// </summary>
        public static System.Windows.DependencyProperty ChangedProperty;

        /// <summary>
        ///     The logger instance of this class.
        /// </summary>
        private static readonly ILogger Logger;

        /// <summary>
        /// True only while Save is inside SetKrl, so a file change notification raised during that
        /// call is not treated as an outside edit and does not reload the editor.
        /// </summary>
        private bool isSaving;

        /// <summary>
        /// The simulation control whose events are currently subscribed, kept separately so the
        /// handlers can be removed from it after the SimulationControl property already holds a new
        /// value.
        /// </summary>
        private ISimulationControl registeredSimulationControl;
        /// <summary>
        /// Snapshot of KrlFile taken by the last RefreshEditor; IsRefreshRequired compares the two
        /// to tell whether the loaded file was swapped.
        /// </summary>
        private IKrlFile currentFile;
        /// <summary>
        /// The file system of currentFile at the last refresh; its FileChanged event is the one
        /// subscribed, so it must be kept to unsubscribe later.
        /// </summary>
        private IKrlFileSystem currentFileSystem;
        /// <summary>
        /// Snapshot of Program from the last refresh; its PropertyChanged event is subscribed and
        /// it feeds the read-only and out-of-date checks.
        /// </summary>
        private IManagedProgram currentProgram;
        /// <summary>
        /// Set when a SimDebuggerVisualizer was added, so an edit only pays for DetachInterpreter
        /// when something is attached.
        /// </summary>
        private bool isInterpreterAttached;
        /// <summary>
        /// Replaced on every CreateNewEditor; after the constructor it is never null, because each
        /// call assigns a newly built editor.
        /// </summary>
        private KrlEditor currentEditor;
        /// <summary>
        /// Template parts, null until OnApplyTemplate runs; UpdateOutOfDate does nothing while the
        /// overlay is null.
        /// </summary>
        private System.Windows.Controls.ContentControl contentControl;
        private System.Windows.Shapes.Rectangle outOfDateOverlay;

        static KrlFileEditor()
        {
            KrlTextChangedEvent = System.Windows.EventManager.RegisterRoutedEvent("KrlTextChanged", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(KrlFileEditor));
            // A change of SimulationControl moves the event subscriptions to the new control and
            // recomputes the read-only state, debugger visualizer and tooltips.
            SimulationControlProperty = System.Windows.DependencyProperty.Register("SimulationControl", typeof(ISimulationControl), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(null, (d, e) => ((KrlFileEditor)d).UpdateSimulationControl()));
            // Defaults to true, so outside file changes reload the editor unless a user of the
            // control turns it off.
            AutomaticFileReloadProperty = System.Windows.DependencyProperty.Register("AutomaticFileReload", typeof(bool), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(true));
            // Changing IsReadOnly immediately re-applies the combined read-only rule to the
            // current editor.
            IsReadOnlyProperty = System.Windows.DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(false, (d, e) => ((KrlFileEditor)d).UpdateIsReadOnly()));
            // Registered read-only: outside code can read and bind KrlFile, but only this class
            // can set it through the private key.
            KrlFilePropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("KrlFile", typeof(IKrlFile), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(null));
            KrlFileProperty = KrlFilePropertyKey.DependencyProperty;
            EditorEnvironmentPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("EditorEnvironment", typeof(ISimEditorEnvironment), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(null));
            EditorEnvironmentProperty = EditorEnvironmentPropertyKey.DependencyProperty;
            ProgramPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("Program", typeof(IManagedProgram), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(null));
            ProgramProperty = ProgramPropertyKey.DependencyProperty;
            IsSimulationRunningPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("IsSimulationRunning", typeof(bool), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(false));
            IsSimulationRunningProperty = IsSimulationRunningPropertyKey.DependencyProperty;
            ChangedPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("Changed", typeof(bool), typeof(KrlFileEditor), new System.Windows.PropertyMetadata(false));
            ChangedProperty = ChangedPropertyKey.DependencyProperty;
            Logger = LoggerFactory.GetLogger<KrlFileEditor>();
            // Makes WPF look up the default style by this type, which is where the template with
            // the named parts must come from.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(KrlFileEditor), new System.Windows.FrameworkPropertyMetadata(typeof(KrlFileEditor)));
        }

        public KrlFileEditor()
        {
            // Builds an empty, read-only placeholder editor (no file, no environment, so it gets a
            // fresh GUID id) so the control is never without an editor.
            CreateNewEditor(null, null);
            // Theme subscription is deferred until the control is loaded; see OnLoaded and
            // OnUnloaded.
            Loaded += OnLoaded;
        }

        /// <summary>
        ///     Occurs when the KRL text of the editor changes.
        /// </summary>
        public event System.Windows.RoutedEventHandler KrlTextChanged
        {
            add
            {
                AddHandler(KrlTextChangedEvent, value);
            }

            remove
            {
                RemoveHandler(KrlTextChangedEvent, value);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the editor should be read only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }

            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }

        /// <summary>
        ///     Gets the KRL file associated with this editor or <see langword="null" /> if no file is associated.
        /// </summary>
        public IKrlFile KrlFile
        {
            get { return (IKrlFile)GetValue(KrlFileProperty); }
            private set { SetValue(KrlFilePropertyKey, value); }
        }

        /// <summary>
        ///     Gets the editor environment of this editor.
        /// </summary>
        public ISimEditorEnvironment EditorEnvironment
        {
            get { return (ISimEditorEnvironment)GetValue(EditorEnvironmentProperty); }
            private set { SetValue(EditorEnvironmentPropertyKey, value); }
        }

        /// <summary>
        ///     Gets the program associated with this editor or <see langword="null" /> if no program is associated.
        /// </summary>
        public IManagedProgram Program
        {
            get { return (IManagedProgram)GetValue(ProgramProperty); }
            private set { SetValue(ProgramPropertyKey, value); }
        }

        /// <summary>
        ///     Gets a value indicating whether the content of the editor was changed by the user.
        /// </summary>
        public bool Changed
        {
            get { return (bool)GetValue(ChangedProperty); }
            private set { SetValue(ChangedPropertyKey, value); }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the editor should reload the file, if the file changes.
        /// </summary>
        public bool AutomaticFileReload
        {
            get { return (bool)GetValue(AutomaticFileReloadProperty); }
            set { SetValue(AutomaticFileReloadProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the <see cref="ISimulationControl" /> for this editor.
        /// </summary>
        public ISimulationControl SimulationControl
        {
            get { return (ISimulationControl)GetValue(SimulationControlProperty); }
            set { SetValue(SimulationControlProperty, value); }
        }

        /// <summary>
        ///     Gets a value indicating whether the simulation is running.
        /// </summary>
        public bool IsSimulationRunning
        {
            get { return (bool)GetValue(IsSimulationRunningProperty); }
            private set { SetValue(IsSimulationRunningPropertyKey, value); }
        }

        public override void OnApplyTemplate()
        {
            // GetTemplateChild returns null for a missing part, and the explicit casts throw if a
            // part of another type carries the name.
            contentControl = (System.Windows.Controls.ContentControl)GetTemplateChild("contentControl");
            outOfDateOverlay = (System.Windows.Shapes.Rectangle)GetTemplateChild("outOfDateOverlay");

            if (contentControl != null)
            {
                // The editor may have been created before the template existed, so it is placed
                // here; CreateNewEditor places later editors itself.
                contentControl.Content = currentEditor;
            }

            // The overlay could not be updated before the template part existed, so its state is
            // applied now.
            UpdateOutOfDate();
        }

        /// <summary>
        ///     Saves the editor content into the file.
        /// </summary>
        public void Save()
        {
            // Read-only covers no loaded file, the control's IsReadOnly and a read-only program;
            // in those cases nothing is written and Changed keeps its value.
            var editor = GetCurrentEditor();

            if (CalculateReadOnly(currentFile, currentProgram))
            {
                // do not save read-only files
                return;
            }

            var text = editor.GetText();

            // Writing is skipped when the text equals the file content, but Changed is still reset
            // below, so an edit that was undone counts as saved.
            if (text != currentFile.GetKrl())
            {
                Logger.Debug("Save KRL editor changes for file {0}.", KrlFile?.FullPath);

                try
                {
                    // The flag is cleared in finally so a failing SetKrl does not leave later file
                    // change notifications ignored for good.
                    isSaving = true;

                    currentFile.SetKrl(text);
                }
                finally
                {
                    isSaving = false;
                }
            }

            Changed = false;
        }

        /// <summary>
        ///     Gets the current KRL editor instance.
        ///     Use with caution! The current instance is recreated if a new file is loaded!
        /// </summary>
        /// <returns>The current KRL editor.</returns>
        public KrlEditor GetCurrentEditor()
        {
            return currentEditor;
        }

        /// <summary>
        ///     Loads a KRL file into the editor.
        /// </summary>
        /// <param name="program">The program associated with the file.</param>
        /// <param name="file">The file to be opened.</param>
        /// <param name="editorEnvironment">The editor environment.</param>
        public void Load(IManagedProgram program, IKrlFile file, ISimEditorEnvironment editorEnvironment)
        {
            // A program always needs a file; a file without a program is allowed and simply has no
            // program-level read-only or out-of-date rules.
            if (program != null && file == null)
            {
                throw new ArgumentException("No file specified.", nameof(program));
            }

            if (program != null && file != null)
            {
                // The file must be the program's source or DAT file; the comparison is by
                // reference, not by path.
                if (program.KrlDatFile != file && program.KrlSourceFile != file)
                {
                    throw new ArgumentException("Specified file is not part of the specified program.", nameof(program));
                }
            }

            // Loading always rebuilds the editor, even when the same file is loaded again.
            InternalLoad(program, file, editorEnvironment);
        }

        /// <summary>
        ///     Closes the editor and clears the content.
        /// </summary>
        public void Close()
        {
            // Loading nothing gives an empty editor that is read-only, because CalculateReadOnly
            // treats a missing file as read-only.
            InternalLoad(null, null, null);
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new System.Windows.Automation.Peers.FrameworkElementAutomationPeer(this);
        }

        /// <inheritdoc />
        protected override void OnIsKeyboardFocusWithinChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            // Called on both gaining and losing focus; UpdateEnvironment only acts when focus is
            // inside, so the last focused editor stays active.
            UpdateEnvironment();
        }

        private static void AddSimLineNumberMargin(LandaliaTextEditor editor, Sidebar sidebar)
        {
            // Walks backwards so removing an item does not shift the indexes still to be visited;
            // every built-in line number margin is removed, not only the first.
            for (int i = editor.TextArea.LeftMargins.Count - 1; i >= 0; i--)
            {
                if (editor.TextArea.LeftMargins[i] is ICSharpCode.AvalonEdit.Editing.LineNumberMargin)
                {
                    editor.TextArea.LeftMargins.RemoveAt(i);
                }
            }

            // The replacement margin receives the sidebar so line numbers and sidebar icons share
            // one column; it is inserted at index 0, with the dotted separator right after it at
            // index 1.
            var lineNumberMargin = new SimIconBarLineNumberMargin(editor, sidebar);
            var line = (System.Windows.Shapes.Line)ICSharpCode.AvalonEdit.Editing.DottedLineMargin.Create();

            editor.TextArea.LeftMargins.Insert(0, lineNumberMargin);
            editor.TextArea.LeftMargins.Insert(1, line);

            // One binding to the editor's LineNumbersForeground drives both the separator stroke
            // and the margin text, so theme colour changes reach both.
            var lineNumberMarginBinding = new System.Windows.Data.Binding("LineNumbersForeground") { Source = editor };
            line.SetBinding(System.Windows.Shapes.Line.StrokeProperty, lineNumberMarginBinding);
            lineNumberMargin.SetBinding(System.Windows.Controls.Control.ForegroundProperty, lineNumberMarginBinding);

            UnfocusedCaretHighlightRenderer.AttachTo(editor);
        }

        private static void InitializeKrlEditor(KrlEditor editor, ISimEditorEnvironment environment, IProgramManager programManager)
        {
            // The built-in line numbers are switched off because AddSimLineNumberMargin supplies
            // its own margin in their place.
            editor.ShowLineNumbers = false;
            AddEditorServices(editor, environment, programManager);
            // The extension decides DAT against source behaviour; the comparison ignores case, so
            // ".DAT" and ".Src" match too.
            var extension = Path.GetExtension(editor.FilePath);

            // An editor without a file path gets no folding, completion or match highlighting,
            // only indentation, sidebar, margin, theme and search.
            if (!string.IsNullOrEmpty(editor.FilePath))
            {
                editor.FoldingStrategy = new KrlFoldingStrategy { IsDatFile = ".dat".Equals(extension, StringComparison.InvariantCultureIgnoreCase) };

                // completion
                if (environment != null)
                {
                    ICompletionDataProvider completionProvider;

                    // Any extension other than .dat, including unknown ones, gets the source file
                    // completion provider.
                    if (!".dat".Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        completionProvider = new SourceFileCompletionDataProvider(environment.KrlModelManager, editor.FilePath);
                    }
                    else
                    {
                        completionProvider = new DatFileCompletionDataProvider(environment.KrlModelManager, editor.FilePath);
                    }

                    // Completion is only added with an environment, because both providers need
                    // its KRL model manager.
                    editor.CompletionDataProviders.Add(completionProvider);
                }

                // add folding highlighter
                var foldingMatchBackgroundRenderer = new FoldingMatchBackgroundRenderer();
                editor.TextArea.TextView.BackgroundRenderers.Add(foldingMatchBackgroundRenderer);

                // show SAVE/RESUME (for *.src files only)
                if (".src".Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The statement match renderer is added only for .src files; .dat and other
                    // extensions get the folding match renderer alone.
                    editor.TextArea.TextView.BackgroundRenderers.Add(new StatementMatchBackgroundRenderer());
                }
            }

            // enable auto indent
            editor.TextArea.IndentationStrategy = new KrlIdentationStrategy(editor);

            // add bookmark sidebar
            var sidebar = new Sidebar(editor);
            // The same sidebar instance is registered under both the interface and the concrete
            // type, so lookups by either type find it.
            editor.TextArea.TextView.Services.AddService(typeof(ISidebar), sidebar);
            editor.TextArea.TextView.Services.AddService(typeof(Sidebar), sidebar);

            // add breakpoint/debugging margin and remove default line number margin
            AddSimLineNumberMargin(editor, sidebar);

            // Update VC style of Create3DShared scrollbar
            editor.Resources.Add(typeof(System.Windows.Controls.ScrollViewer), editor.FindResource("VCScrollViewerStyle"));

            // apply theme
            editor.ApplyCurrentTheme();

            // install search panel
            InstallSearchPanel(editor);
        }

        private static void AddEditorServices(KrlEditor editor, ISimEditorEnvironment environment, IProgramManager programManager)
        {
            if (environment == null)
            {
                // Without an environment no services are registered at all, including the program
                // manager.
                return;
            }

            editor.AddEditorService(environment.FileAccess);
            editor.AddEditorService(environment.KrlModelManager);
            editor.AddEditorService(environment.AnalyzerManager);
            editor.AddEditorService(environment.InlineObjectFactory);
            editor.AddEditorService(environment.DebugManager);
            editor.AddEditorService(programManager);
            // Both lines tolerate a null program manager only as far as the null-conditional goes;
            // the component is passed as null when there is no manager.
            editor.AddEditorService(programManager?.Component);
            editor.AddEditorService(environment.EventAggregator);
        }

        private static void InstallSearchPanel(KrlEditor editor)
        {
            SearchReplacePanel.Install(editor.TextArea);
        }

        private void UpdateEnvironment()
        {
            // Only the focused editor becomes the environment's active editor; the environment may
            // be null before a Load.
            if (IsKeyboardFocusWithin)
            {
                EditorEnvironment?.SetActiveEditor(GetCurrentEditor());
            }
        }

        private void UnregisterEvents()
        {
            // Must run before the snapshot fields are overwritten, otherwise handlers would stay
            // on the previous file system and program.
            if (currentFileSystem != null)
            {
                currentFileSystem.FileChanged -= OnKrlFileChanged;
            }

            if (currentProgram != null)
            {
                currentProgram.PropertyChanged -= OnProgramPropertyChanged;
            }
        }

        private void RegisterEvents()
        {
            // Mirrors UnregisterEvents for the objects just copied into the snapshot fields.
            if (currentFileSystem != null)
            {
                currentFileSystem.FileChanged += OnKrlFileChanged;
            }

            if (currentProgram != null)
            {
                currentProgram.PropertyChanged += OnProgramPropertyChanged;
            }
        }

        private void OnKrlFileChanged(object sender, KrlFileEventArgs e)
        {
            // Checked first so a save's own change notification never triggers a reload.
            if (isSaving)
            {
                // we are currently saving the file, so we are not interested in changes of the file
                return;
            }

            // FileChanged is raised for files of the whole file system, so only a path match with
            // the loaded file, ignoring case, is acted on.
            if (currentFile != null && e.File.FullPath.Equals(currentFile.FullPath, StringComparison.InvariantCultureIgnoreCase))
            {
                // Runs synchronously on the UI thread at Send priority; the AutomaticFileReload
                // dependency property and the editor are read and changed there.
                Dispatcher.Invoke(() =>
                {
                    if (!AutomaticFileReload)
                    {
                        return;
                    }

                    RefreshCurrentFile();
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        private void OnProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the synchronization state matters; UpdateOutOfDate runs on the UI thread
            // because it touches template elements.
            if (e.PropertyName == "SynchronizationState")
            {
                Dispatcher.Invoke(UpdateOutOfDate);
            }
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Swapping Loaded for Unloaded keeps exactly one of the two handlers attached, so
            // repeated load and unload cycles do not stack subscriptions.
            Loaded -= OnLoaded;
            Unloaded += OnUnloaded;
            ApplicationTheme.ThemeChanged += OnThemeChanged;
        }

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Leaving the static theme event on unload stops it keeping a reference to this
            // control; re-arming Loaded subscribes again when it returns.
            Loaded += OnLoaded;
            Unloaded -= OnUnloaded;
            ApplicationTheme.ThemeChanged -= OnThemeChanged;
        }

        private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
        {
            // Themed resources are applied when an editor is built, so a theme change rebuilds the
            // whole editor; the new editor takes its text from the file and Changed is reset.
            RefreshEditor();
        }

        private void RefreshCurrentFile()
        {
            // Nothing happens when the same file is loaded and the editor already shows its
            // current text.
            if (!IsRefreshRequired())
            {
                return;
            }

            Logger.Debug("KRL file {0} changed. Update KRL editor.", currentFile?.FullPath);

            // When file, program and file system are unchanged, the existing editor keeps its
            // instance and only its text is replaced and reparsed.
            if (KrlFile == currentFile && Program == currentProgram)
            {
                if (KrlFile?.FileSystem == currentFileSystem)
                {
                    // We changed the content of the file but not the file itself. Therefore it is sufficient to reload the content.
                    var editor = GetCurrentEditor();
                    // A null file or null content gives an empty text rather than an exception.
                    editor.SetText(KrlFile?.GetKrl() ?? string.Empty);
                    editor.Reparse();

                    return;
                }
            }

            // Any other difference, such as a new file system or file, needs a full rebuild with
            // new event subscriptions.
            RefreshEditor();
        }

        private void UpdateSimulationControl()
        {
            // Detaches both handlers from the previous control before the reference is replaced.
            if (registeredSimulationControl != null)
            {
                registeredSimulationControl.SimulationStateChanged -= OnSimulationStateChanged;
                registeredSimulationControl.SimulationResetRequiredChanged -= OnSimulationResetRequiredChanged;
                registeredSimulationControl = null;
            }

            // May be set to null, in which case no events are subscribed and the simulation is
            // treated as not running.
            registeredSimulationControl = SimulationControl;

            if (registeredSimulationControl != null)
            {
                SimulationControl.SimulationStateChanged += OnSimulationStateChanged;
                SimulationControl.SimulationResetRequiredChanged += OnSimulationResetRequiredChanged;
            }

            // Applies the new control's state at once instead of waiting for its next state event.
            UpdateSimulationState();
        }

        private void UpdateSimulationState()
        {
            // Running means a control is present and reports SimulationState.Running; any other
            // state leaves the editor editable if the read-only rule allows.
            IsSimulationRunning = SimulationControl != null && SimulationControl.SimulationState == SimulationState.Running;
            var editor = GetCurrentEditor();
            // While the simulation runs, the editor is read-only regardless of the file, program
            // or IsReadOnly property.
            editor.IsReadOnly = IsSimulationRunning || CalculateReadOnly(currentFile, currentProgram);

            // Null when there is no control, no file, or the simulation needs a reset.
            var interpreter = GetKrlInterpreter();

            // remove old debugger visualizer, if available
            DetachInterpreter(editor);

            // The old visualizer is always removed first, so at most one is registered; a new one
            // is only added when an interpreter exists.
            if (interpreter != null)
            {
                // add new debugger visualizer
                isInterpreterAttached = true;
                editor.TextArea.TextView.Services.AddService(typeof(IDebuggerVisualizer), new SimDebuggerVisualizer(interpreter, KrlFile, editor, editor.GetThemedDebuggerVisualizeResources()));
            }

            // add new debugger variable value tooltip, if available
            UpdateVariableValueTooltipProvider(editor);
        }

        private void UpdateVariableValueTooltipProvider(KrlEditor editor)
        {
            // remove old tooltip provider
            var tooltipProvider = (VariableValueTooltipProvider)editor.TextArea.TextView.Services.GetService(typeof(VariableValueTooltipProvider));
            // The previous provider is removed from both the tooltip list and the service
            // container so repeated updates do not stack providers.
            if (tooltipProvider != null)
            {
                editor.RemoveTooltipProvider(tooltipProvider);
                editor.TextArea.TextView.Services.RemoveService(typeof(VariableValueTooltipProvider));
            }
            
            // add new tooltip provider
            var controller = GetKrlController();
            var module = editor.GetModule();
            // A provider needs both a controller (no reset pending, file loaded) and a parsed
            // module of the editor; otherwise the editor shows no variable values.
            if (controller != null && module != null)
            {
                var provider = new VariableValueTooltipProvider(controller, module, editor.FilePath);
                editor.PushTooltipProvider(provider);
                editor.AddEditorService(provider);
            }
        }

        private void DetachInterpreter(TextEditor editor)
        {
            // The flag is cleared even when no visualizer is found, keeping it false whenever
            // nothing is attached.
            isInterpreterAttached = false;

            var visualizer = (IDebuggerVisualizer)editor.TextArea.TextView.Services.GetService(typeof(IDebuggerVisualizer));

            if (visualizer == null)
            {
                return;
            }

            // The service entry is removed before disposing, so nothing can fetch a disposed
            // visualizer from the container.
            editor.TextArea.TextView.Services.RemoveService(typeof(IDebuggerVisualizer));
            (visualizer as IDisposable)?.Dispose();
        }

        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            UpdateSimulationState();
        }

        private void OnSimulationResetRequiredChanged(object sender, EventArgs e)
        {
            // Marshals to the UI thread, since UpdateSimulationState sets dependency properties
            // and editor services.
            Dispatcher.Invoke(UpdateSimulationState);
        }

        private void OnKrlEditorTextChanged(object sender, EventArgs e)
        {
            // Any edit removes the debugger visualizer; it returns only when UpdateSimulationState
            // runs again, for example on a state change, a reset-required change or a new editor.
            if (isInterpreterAttached)
            {
                DetachInterpreter(GetCurrentEditor());
            }

            Changed = true;
            // Bubbles from this control, so containing elements can react to edits without
            // subscribing to the inner editor.
            RaiseEvent(new System.Windows.RoutedEventArgs(KrlTextChangedEvent));
        }

        private void CreateNewEditor(IKrlFile file, IManagedProgram program)
        {
            // Null only during the constructor's first call.
            var oldEditor = GetCurrentEditor();

            if (oldEditor != null)
            {
                // remove text changed event
                oldEditor.TextChanged -= OnKrlEditorTextChanged;

                // remove old interpreter
                DetachInterpreter(oldEditor);

                // dispose old instance
                oldEditor.Dispose();
            }

            // The id is the file's model manager path; with no file or a null path a new GUID is
            // used, so two unnamed editors never share an id.
            var id = (file != null ? file.GetModelManagerPath() : null) ?? Guid.NewGuid().ToString();
            // Falls back to UnspecifiedEnvironment when none is set, so the KrlEditor always
            // receives an environment object.
            var newEditor = new KrlEditor(id, (IEditorEnvironment)EditorEnvironment ?? new UnspecifiedEnvironment());
            // InitializeKrlEditor still receives the possibly null EditorEnvironment, which skips
            // services and completion.
            InitializeKrlEditor(newEditor, EditorEnvironment, program?.Manager);
            // The text is set before the TextChanged handler is attached, so loading raises no
            // KrlTextChanged and does not mark the editor changed.
            newEditor.SetText((file != null ? file.GetKrl() : null) ?? string.Empty);
            newEditor.CollapseKrlFolds();
            Changed = false;

            newEditor.IsReadOnly = CalculateReadOnly(file, program);

            // Attached only after the initial text is set so that only later edits count.
            newEditor.TextChanged += OnKrlEditorTextChanged;

            currentEditor = newEditor;

            if (contentControl != null)
            {
                contentControl.Content = currentEditor;
            }

            // Lets the environment finish setting up the new editor once it is fully built and
            // shown.
            EditorEnvironment?.InitializeEditor(newEditor);

            // Re-applies simulation read-only mode, the debugger visualizer and tooltips to the
            // new editor.
            UpdateSimulationState();
        }

        private bool IsRefreshRequired()
        {
            // A different file object always needs a refresh, even with identical text.
            if (KrlFile != currentFile)
            {
                return true;
            }

            var editor = GetCurrentEditor();

            // The editor's path is compared with the model manager path that CreateNewEditor used
            // as its id.
            if (editor.FilePath != currentFile?.GetModelManagerPath())
            {
                return true;
            }

            var text = currentFile?.GetKrl() ?? string.Empty;

            // Example: same file and path, editor shows "A" and the file now returns "B", so a
            // refresh is required; a null file counts as empty text.
            if (text != editor.Text)
            {
                return true;
            }

            return false;
        }

        private IInterpreter GetKrlInterpreter()
        {
            if (SimulationControl == null || KrlFile == null)
            {
                return null;
            }

            // While a reset is pending no interpreter is offered, which also keeps the debugger
            // visualizer away.
            return !SimulationControl.SimulationResetRequired ? SimulationControl.GetKrlInterpreter(KrlFile) : null;
        }

        private IKrlController GetKrlController()
        {
            if (SimulationControl == null || KrlFile == null)
            {
                return null;
            }

            // Follows the same rule as GetKrlInterpreter, so tooltips disappear while a reset is
            // pending.
            return !SimulationControl.SimulationResetRequired ? SimulationControl.GetKrlController(KrlFile) : null;
        }

        private void InternalLoad(IManagedProgram program, IKrlFile file, ISimEditorEnvironment editorEnvironment)
        {
            // The public properties are set first; RefreshEditor then copies them into the
            // snapshot fields.
            Program = program;
            KrlFile = file;
            EditorEnvironment = editorEnvironment;

            RefreshEditor();
        }

        private void RefreshEditor()
        {
            // Unsubscribe, snapshot, rebuild, resubscribe: this order keeps handlers attached only
            // to the objects the new editor shows.
            UnregisterEvents();

            currentProgram = Program;
            currentFile = KrlFile;
            // A null file leaves no file system, so no file change events are subscribed.
            currentFileSystem = currentFile?.FileSystem;

            CreateNewEditor(currentFile, currentProgram);

            RegisterEvents();
            // A refresh while focused hands the new editor to the environment as active; otherwise
            // it would still point at the disposed one.
            UpdateEnvironment();

            // The program may have changed, so the overlay is re-evaluated.
            UpdateOutOfDate();
        }

        private void UpdateOutOfDate()
        {
            // Does nothing before the template is applied; OnApplyTemplate calls it again
            // afterwards.
            if (currentEditor == null || outOfDateOverlay == null)
            {
                return;
            }

            // Both InSync and VersionUpdateRequired count as up to date; any other state, with a
            // program loaded, shows the overlay.
            if (currentProgram != null && currentProgram.SynchronizationState != SynchronizationState.InSync && currentProgram.SynchronizationState != SynchronizationState.VersionUpdateRequired)
            {
                outOfDateOverlay.Visibility = System.Windows.Visibility.Visible;
                // The editor is dimmed to 40% opacity behind the overlay and returns to full
                // opacity when the program is up to date.
                contentControl.Opacity = 0.4;
            }
            else
            {
                outOfDateOverlay.Visibility = System.Windows.Visibility.Collapsed;
                contentControl.Opacity = 1;
            }
        }

        private void UpdateIsReadOnly()
        {
            var editor = GetCurrentEditor();

            // Only the file and program rule is applied here; the running simulation is not part
            // of this calculation.
            editor.IsReadOnly = CalculateReadOnly(currentFile, currentProgram);
        }

        private bool CalculateReadOnly(IKrlFile file, IManagedProgram program)
        {
            // Example: file loaded, IsReadOnly false, no program gives false; the same with a
            // read-only program gives true.
            return file == null || IsReadOnly || (program != null && program.IsReadOnly);
        }
    }
}
