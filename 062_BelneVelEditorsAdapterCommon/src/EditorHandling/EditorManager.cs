using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Events;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.EditorsAdapter.Common.Debugging;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Common.EditorHandling
{
    /// <summary>
    /// Implements the common <see cref="IEditorManager"/> interface.
    /// </summary>
    public class EditorManager : IEditorManager
    {
        private readonly IList<Editor> editors = new List<Editor>();
        private readonly DebuggerEditorManager debuggerEditorManager;
        private readonly IContext debuggerSelectionContext;
        private Editor lastActiveEditor;
        private IOutputWindow logger;
        private PopupHandler popupHandler;

        /// <summary>
        /// Initializes an instance of class <see cref="EditorManager"/>
        /// </summary>
        /// <param name="controlFactory">Factory object that creates <see cref="LandaliaTextEditor"/> instances</param>
        /// <param name="uiFramework">The <see cref="IUIFramework2"/> instance that manages the UI frames </param>
        /// <param name="documentFactory">Factory object that creates <see cref="IDocument2"/> instances</param>
        /// <param name="captionProvider">A <see cref="ICaptionProvider"/> instance</param>
        /// <param name="resourceService"></param>
        /// <param name="debuggerManager"></param>
        public EditorManager([NotNull] IEditorControlFactory controlFactory, [NotNull] IUIFramework2 uiFramework,
            [NotNull] IDocumentFactory documentFactory, [NotNull] ICaptionProvider captionProvider,
            [NotNull] ICommonResourceService2 resourceService, IDebuggerManager debuggerManager)
        {
            CaptionProvider = captionProvider ?? throw new ArgumentNullException("captionProvider");
            ControlFactory = controlFactory ?? throw new ArgumentNullException("controlFactory");
            UIFramework = uiFramework ?? throw new ArgumentNullException("uiFramework");
            DocumentFactory = documentFactory ?? throw new ArgumentNullException("documentFactory");
            ResourceService = resourceService ?? throw new ArgumentNullException("resourceService");

            if (debuggerManager != null)
            {
                // Without a debugger manager there is no debugger tracking, and every
                // debuggerEditorManager call below is skipped through null-conditional access.
                debuggerEditorManager = new DebuggerEditorManager(debuggerManager, this, TraceLogger, RaiseProgramChanged);
            }
            UIFramework.CurrentEditorChanged += OnCurrentEditorChanged;
            debuggerSelectionContext = UIFramework.GetContext("BelneVel.DebuggerSelectionPath");

            // A failure here is logged, not thrown, so the manager still works without popup
            // closing.
            WatchMainWindowChanges();
        }

        /// <summary>
        /// Gets the <see cref="IEditor"/> instance of the specified frame.
        /// </summary>
        /// <param name="frame">An <see cref="IEditorFrame2"/> instance to find the editor instance</param>
        /// <returns>An <see cref="IEditor"/> instance</returns>
        public IEditor GetEditor(IEditorFrame2 frame)
        {
            // Equals is used rather than == so that frame types that override equality still
            // match.
            return editors.FirstOrDefault((e) => Equals(e.Frame, frame));
        }

        /// <summary>
        /// Gets the <see cref="IEditor"/> instance associated with the file path.
        /// </summary>
        /// <param name="path">A file path to find the editor instance</param>
        /// <returns>An <see cref="IEditor"/> instance</returns>
        public IEditor GetEditor(string path)
        {
            // Throws NullReferenceException when path is null; the match ignores case, so "A.SRC"
            // finds an editor for "a.src".
            return editors.FirstOrDefault(e => path.Equals(e.FilePath, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Checks whether an <see cref="IDocument2"/> can a created from given path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool CanOpen(string path)
        {
            return DocumentFactory.CanCreateDocument(path);
        }

        /// <summary>
        /// Saves all <see cref="IEditor"/>s modified.
        /// </summary>
        public void SaveAll()
        {
            SaveAll(editors);
        }

        /// <summary>
        /// Gets all the \<see cref="IEditor"/>s in this manager.
        /// </summary>
        public IEnumerable<IEditor> Editors => editors;

        /// <summary>
        /// Occurs when the current editor (<see cref="ActiveEditor"/>) has changed.
        /// </summary>
        public event EventHandler<EditorChangedEventArgs> CurrentEditorChanged;

        public event EventHandler<DebuggerProgramChangedEventArgs> CurrentProgramChanged;

        /// <summary>
        /// Gets the editor that is currently active; or <c>null</c> if no editor is active.
        /// </summary>
        public IEditor ActiveEditor => UIFramework.CurrentEditor == null ? null : GetEditor(UIFramework.CurrentEditor);

        /// <summary>
        /// Activates an <see cref="IEditor"/> in this manager
        /// </summary>
        /// <param name="path">The path of the editor to be activated</param>
        /// <returns>An <see cref="IEditor"/> instance;</returns>
        /// <remarks>If an editor accociates with the specified path not exists, returns <c>null</c>.</remarks>
        public IEditor Activate(string path)
        {
            IEditor activeEditor = ActiveEditor;
            // An editor that is already active is returned without calling Activate again, so no
            // activation events are raised twice.
            if (activeEditor != null && path.Equals(activeEditor.FilePath, StringComparison.InvariantCultureIgnoreCase))
            {
                return activeEditor;
            }

            Editor editor = editors.FirstOrDefault(e =>
                e.FilePath.Equals(path, StringComparison.OrdinalIgnoreCase));
            if (editor == null)
            {
                return null;
            }

            editor.Activate();
            TraceLogger.Debug("[EditorManager] Activated editor: '{0}'", path);
            return editor;
        }

        /// <summary>
        /// Opens an <see cref="IEditor"/> using <see cref="IDocument2"/> associated with the specified path.
        /// </summary>
        /// <param name="path">A path of the document to be opened</param>
        /// <returns>An <see cref="IEditor"/> instance; <c>null</c> if a document cannot be created from the path.</returns>
        public IEditor Open(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (path == string.Empty)
            {
                throw new ArgumentException("path is empty");
            }

            // Reuses an open editor for the same path, ignoring case, so a file is never opened in
            // two windows by this method.
            Editor editor = (Editor) Activate(path);
            if (editor != null)
            {
                return editor;
            }

            // Exceptions from document or control creation pass through to the caller, and no
            // editor is then added.
            editor = CreateEditor(path);
            editor.Closed += OnEditorClosed;
            // The editor is added before InitialShow, so lookups made while the frame initializes
            // can already find it.
            editors.Add(editor);
            editor.InitialShow();
            TraceLogger.Debug("[EditorManager] Opened editor: '{0}'", path);
            return editor;
        }

        /// <summary>
        /// Gets the <see cref="ICaptionProvider"/> instance
        /// </summary>
        public ICaptionProvider CaptionProvider { get; }

        /// <summary>
        /// Gets the number of <see cref="IEditor"/>s in this manager
        /// </summary>
        public int Count => editors.Count;

        /// <summary>
        /// Gets the <see cref="IEditorControlFactory"/> instance.
        /// </summary>
        protected IEditorControlFactory ControlFactory { get; }

        /// <summary>
        /// Gets the <see cref="IDocumentFactory"/> instance.
        /// </summary>
        protected IDocumentFactory DocumentFactory { get; }

        /// <summary>
        /// Gets the <see cref="ICommonResourceService2"/> instance.
        /// </summary>
        protected ICommonResourceService2 ResourceService { get; }

        /// <summary>
        /// Gets the <see cref="IUIFramework2"/> instance.
        /// </summary>
        protected IUIFramework2 UIFramework { get; }
        /// <summary>
        /// The output window is looked up lazily on first use and then cached.
        /// </summary>
        private IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.EditorsAdapter"));

        internal static void SaveAll(IEnumerable<IEditor> editorsToSave)
        {
            foreach (IEditor editor in editorsToSave)
            {
                editor.Save();
            }
        }

        internal Editor CreateEditor(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (path == string.Empty)
            {
                throw new ArgumentException("path is empty");
            }

            LandaliaTextEditor ktv = null;
            IDocument2 document = DocumentFactory.CreateDocument(path);

            try
            {
                // The document is created before the control, so a read failure leaves nothing to
                // dispose.
                ktv = ControlFactory.CreateEditorFor(path, document.ReadOnly);
                ktv.Text = document.Data as string;
                ktv.IsReadOnly = document.ReadOnly;
                ktv.FilePathChanged += OnFilePathChanged;
                bool isSolutionDependant = document is ExternalFileDocument;

                IEditorControl editorControl = ControlFactory.CreateEditorControl(ktv, document as DocumentBase, isSolutionDependant);

                IEditorFrame2 frame = UIFramework.OpenEditorWindow(document.DocumentType, editorControl);
                if (document is DocumentBase doc)
                {
                    frame.Caption = CaptionProvider.GetFrameCaption(doc.FrameCaption, document.ReadOnly);
                }
                else
                {
                    frame.Caption = CaptionProvider.GetFrameCaption(path, document.ReadOnly);
                }

                // The extension in lower case, e.g. ".src", doubles as the icon resource name; a
                // missing or unknown extension falls back to the default icon.
                var iconName = Path.GetExtension(path).ToLowerInvariant();
                if (string.IsNullOrEmpty(iconName) || ResourceService.GetIcon(iconName) == null)
                {
                    frame.IconName = "WindowKRLEditor.Icon";
                }
                else
                {
                    frame.IconName = iconName;
                }

                frame.Document = document;

                var editor = new Editor(ktv, document, editorControl, frame, isSolutionDependant);
                debuggerEditorManager?.AddEditor(editor, path);
                return editor;
            }
            catch (Exception)
            {
                // Only the control is disposed here; a frame that was already opened is not
                // closed.
                ktv?.Dispose();
                throw;
            }
        }

        protected virtual void RaiseCurrentEditorChanged(IEditor last, IEditor current)
        {
            CurrentEditorChanged?.Invoke(this, new EditorChangedEventArgs(last, current));
        }

        protected virtual void RaiseProgramChanged(DebuggerProgramChangedEventArgs e)
        {
            CurrentProgramChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Carries the encoding over when the document is recreated after a rename, so saving under
        /// the new name keeps the bytes in the same encoding as before.
        /// </summary>
        private void InheritEncoding(IDocument2 createdDocument, IDocument2 originalDocument)
        {
            if (!(originalDocument is IEncodedDocument origEncodedDocument)
                || !(createdDocument is IEncodedDocument createdEncodedDocument))
            {
                return;
            }

            createdEncodedDocument.Encoding = origEncodedDocument.Encoding;
        }

        private void OnClosePopups(object sender, EventArgs e)
        {
            var iterator = Editors.GetEnumerator();
            while (iterator.MoveNext())
            {
                iterator.Current.Control.CloseToolTips();
            }
        }

        private void OnCurrentEditorChanged(object sender, EventArgs e)
        {
            // Deactivation is raised on the old editor before activation on the new one, then the
            // change event carries both.
            lastActiveEditor?.OnDeactivate();
            Editor last = lastActiveEditor;
            // Null when the framework's current editor is not one of ours, or when no editor is
            // current.
            lastActiveEditor = (Editor) GetEditor(UIFramework.CurrentEditor);
            lastActiveEditor?.OnActivated();
            RaiseCurrentEditorChanged(last, lastActiveEditor);

            SetDebuggerContext(lastActiveEditor);
        }

        private void OnEditorClosed(object sender, EventArgs e)
        {
            var editor = (Editor)sender;
            // Handlers are removed before disposal so a disposed editor is never looked up or
            // called back.
            editor.Closed -= OnEditorClosed;
            editor.Control.FilePathChanged -= OnFilePathChanged;

            // Clears the reference so a later editor change does not call OnDeactivate on a
            // disposed editor.
            if (ReferenceEquals(lastActiveEditor, editor))
            {
                lastActiveEditor = null;
            }

            debuggerEditorManager?.RemoveEditor(editor);

            editors.Remove(editor);
            editor.Dispose();
        }

        private void OnFilePathChanged(object sender, FilePathChangedEventArgs args)
        {
            var editorsFiltered = sender as LandaliaTextEditor;
            Editor current = editors.FirstOrDefault(e => e.Control.Equals(editorsFiltered));
            // force skips the supported-type check so a file renamed to an unlisted extension
            // still gets a document.
            IDocument2 document = DocumentFactory.CreateDocument(args.NewFilePath, force: true);

            if (current != null)
            {
                InheritEncoding(document, current.Document);
                current.Document = document;
                current.Frame.Document = current.Document;
                current.Frame.Caption = CaptionProvider.GetFrameCaption(args.NewFilePath, current.Document.ReadOnly);
            }
        }

        private void SetDebuggerContext(Editor editor)
        {
            if (debuggerSelectionContext == null)
            {
                return;
            }
            if (editor == null)
            {
                // With no active editor the debugger selection context is cleared rather than left
                // on the previous file.
                debuggerSelectionContext.Value = null;
                return;
            }
            debuggerSelectionContext.Value = editor.FilePath;
        }

        private void WatchMainWindowChanges()
        {
            try
            {
                if (TheApplication.MainUIParent == null)
                {
                    return;
                }

                // The main UI parent is wrapped as a WinForms Form so PopupHandler can watch it;
                // the cast throws if the handle is not a Form, and that is logged below.
                var window = (Form) Control.FromHandle(TheApplication.MainUIParent.Handle);
                popupHandler = new PopupHandler(window);
                popupHandler.ClosePopups += OnClosePopups;
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }
    }
}
