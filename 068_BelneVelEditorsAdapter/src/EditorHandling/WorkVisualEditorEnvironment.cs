namespace BelneVel.EditorsAdapter.EditorHandling
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using BelneVel.Editors.Common;
    using BelneVel.Editors.Common.ContextActions;
    using BelneVel.Editors.Common.ContextActions.Providers;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.Editors.Common.Refactoring;
    using BelneVel.Editors.InlineObjects;
    using BelneVel.Editors.Krl.ContextActions.Providers;
    using BelneVel.Editors.Krl.SmartHmiView;
    using BelneVel.Editors.Xml.ContextActions;
    using BelneVel.EditorsAdapter.Common;
    using BelneVel.EditorsAdapter.Common.EditorHandling;
    using BelneVel.Krl2.Analysers;
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// WorkVisual's side of the editors' host services: the editors are the open editor windows of the
    /// <see cref="IEditorManager"/>, opening goes through it (and the shell's editor frames), the options are
    /// one set shared by all editors.
    /// </summary>
    public class WorkVisualEditorEnvironment : IEditorEnvironment, IOptionsProvider
    {
        private readonly IAnalyzerManager analyzerManager;
        private readonly Func<IEditorManager> editorManager;
        private readonly Func<IFileAccess> fileAccess;
        private readonly Func<IContextMenuHandler> contextMenuHandler;
        private EditorOptions options;
        private IRefactoringManager refactoringManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkVisualEditorEnvironment"/> class.
        /// </summary>
        /// <param name="krlModelManager">The KRL models of the open files.</param>
        /// <param name="analyzerManager">The analysers whose results get quick fixes.</param>
        /// <param name="editorManager">The editor manager (created after the environment, which its factory needs).</param>
        /// <param name="fileAccess">The file access the refactoring changes closed files through.</param>
        /// <param name="contextMenuHandler">The shell's context menus.</param>
        public WorkVisualEditorEnvironment(IKrlModelManager krlModelManager, IAnalyzerManager analyzerManager, Func<IEditorManager> editorManager,
            Func<IFileAccess> fileAccess, Func<IContextMenuHandler> contextMenuHandler)
        {
            this.KrlModelManager = krlModelManager;
            this.analyzerManager = analyzerManager;
            this.editorManager = editorManager ?? throw new ArgumentNullException(nameof(editorManager));
            this.fileAccess = fileAccess;
            this.contextMenuHandler = contextMenuHandler;
            this.InlineObjectFactory = new InlineObjectFactory();
        }

        /// <summary>
        /// Raised when the options were saved.
        /// </summary>
        public event EventHandler OptionsSaved;

        public IContextMenuHandler ContextMenuHandler => this.contextMenuHandler?.Invoke() ?? new NullContextMenuHandler();

        public LandaliaTextEditor CurrentEditor => this.EditorManager.ActiveEditor?.Control;

        public IEnumerable<LandaliaTextEditor> Editors => this.EditorManager.Editors.Select(e => e.Control);

        public IInlineObjectFactory InlineObjectFactory { get; }

        public IKrlModelManager KrlModelManager { get; }

        public IRefactoringManager RefactoringManager =>
            this.refactoringManager ?? (this.refactoringManager = new RefactoringManager(this, this.KrlModelManager, this.fileAccess?.Invoke()));

        private IEditorManager EditorManager => this.editorManager();

        public bool Activate(LandaliaTextEditor editorToActivate)
        {
            var editor = this.EditorManager.Editors.FirstOrDefault(e => ReferenceEquals(e.Control, editorToActivate));
            if (editor == null)
            {
                return false;
            }

            editor.Activate();
            return true;
        }

        public bool Activate(string path)
        {
            return this.EditorManager.Activate(path) != null;
        }

        public void Close(string path)
        {
            this.EditorManager.GetEditor(path)?.Close();
        }

        /// <summary>
        /// KRL files get the quick fixes of the analysers' results and the selection's actions, XML files
        /// the XML actions, other files the selection's actions.
        /// </summary>
        public IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension)
        {
            switch ((extension ?? string.Empty).TrimStart('.').ToLowerInvariant())
            {
                case "src":
                case "dat":
                case "sub":
                    yield return new MarkerActionsProvider(this, this.analyzerManager);
                    break;
                case "xml":
                    yield return new XmlContextActionProvider();
                    break;
            }

            yield return new SelectionContextActionProvider();
        }

        public LandaliaTextEditor GetEditor(string path)
        {
            return this.EditorManager.GetEditor(path)?.Control;
        }

        public IMessageBox GetMessageBox()
        {
            return new WorkVisualMessageBox();
        }

        /// <summary>
        /// No snippet library is part of WorkVisual's editors; the editors then offer no snippets.
        /// </summary>
        public ISnippetManager GetSnippetManager()
        {
            return null;
        }

        /// <summary>
        /// Opens the file in an editor window (or activates its window) and moves to the place given.
        /// </summary>
        public LandaliaTextEditor Open(string filePath, NavigationInfo info = null)
        {
            if (!this.EditorManager.CanOpen(filePath))
            {
                return null;
            }

            var editor = this.EditorManager.Open(filePath)?.Control;
            if (editor != null && info != null)
            {
                Navigate(editor, info);
            }

            return editor;
        }

        /// <summary>
        /// Folds are opened first, so that the target line is not hidden inside a closed fold.
        /// </summary>
        private static void Navigate(LandaliaTextEditor textEditor, NavigationInfo info)
        {
            textEditor.FoldsClosedByDefault = false;
            textEditor.Focus();
            textEditor.ScrollTo(info.Line, info.Column);
            textEditor.TextArea.Caret.Line = info.Line;
            textEditor.TextArea.Caret.Column = info.Column;
            if (info.Lentgh != 0)
            {
                textEditor.Select(info.Line, info.Column, info.Lentgh);
            }
        }

        public bool? ShowDialog(Window window)
        {
            return window.ShowDialog();
        }

        /// <summary>
        /// The options all editors share (the defaults until the option pages save others).
        /// </summary>
        public EditorOptions GetOptions(LandaliaTextEditor editor)
        {
            return this.options ?? (this.options = (EditorOptions)EditorOptions.DefaultOptions.Clone());
        }

        public void SaveOptions(EditorOptions editorOptions)
        {
            this.options = editorOptions;
            this.OptionsSaved?.Invoke(this, EventArgs.Empty);
        }
    }
}
