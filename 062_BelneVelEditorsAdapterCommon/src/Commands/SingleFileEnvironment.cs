/*
 * Hosts a single KRL file outside any project. It opens one KrlEditor in an editor window of the
 * UI framework and backs it with a model manager whose only source is that file on disk. Open
 * builds the editor and window on the first call and only navigates on later calls, and Activate
 * works only after that. Options are forwarded to the supplied provider. Path-based activation,
 * closing, dialogs, editor lookup and message boxes throw NotSupportedException, while context
 * actions and snippets come back empty or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Highlighting;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Sidebars.MarkerBar;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

    /// <summary>
    /// Also acts as its own IOptionsProvider by forwarding to the wrapped provider, which may be
    /// null.
    /// </summary>
    internal class SingleFileEnvironment : IEditorEnvironment, IOptionsProvider
    {
        #region Fields
        private readonly IOptionsProvider optionsProvider;
        private readonly IUIFramework2 uiFramework;
        #endregion

        #region Constructors

        public SingleFileEnvironment(string filePath, IOptionsProvider optionsProvider)
        {
            this.optionsProvider = optionsProvider;

            // The UI framework comes from the application's essential services rather than a
            // parameter, so construction requires that service to be available.
            uiFramework = TheApplication.GetEssentialService<IUIFramework2>();

            // The model manager only recognises the path given here. Open does not replace it,
            // whatever path Open receives.
            this.KrlModelManager = new SingleFileModelManager(filePath);
        }

        #endregion

        #region IEditorEnvironment Members
        /// <summary>
        /// Editors, RefactoringManager, CurrentEditor and InlineObjectFactory are get-only and
        /// never assigned, so they stay null.
        /// </summary>
        public IEnumerable<LandaliaTextEditor> Editors
        {
            get;
        }

        public IKrlModelManager KrlModelManager
        {
            get;
        }

        public IRefactoringManager RefactoringManager
        {
            get;
        }

        public LandaliaTextEditor CurrentEditor
        {
            get;
        }

        public IInlineObjectFactory InlineObjectFactory
        {
            get;
        }

        public bool Activate(LandaliaTextEditor editorToActivate)
        {
            // Returns false until Open has created the frame. The argument is ignored, and the
            // single frame is activated.
            if (editorFrame == null)
            {
                return false;
            }

            editorFrame.Activate();

            return true;
        }

        public bool Activate(string path)
        {
            throw new NotSupportedException();
        }

        public void Close(string path)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension)
        {
            // An empty sequence for every extension.
            yield break;
        }

        public ISnippetManager GetSnippetManager()
        {
            return null;
        }

        public IContextMenuHandler ContextMenuHandler { get; } = new NullContextMenuHandler();

        private IEditorFrame2 editorFrame;
        private KrlEditor textEditor;
        public LandaliaTextEditor Open(string filePath, NavigationInfo info)
        {
            // Calls after the first ignore filePath and only navigate the already open editor to
            // info. The first call does not navigate.
            if (editorFrame != null)
            {
                Navigate(info); 
                return textEditor;
            }

            var extention = Path.GetExtension(filePath);
            textEditor = new KrlEditor(filePath, this);
            // Highlighting uses the .dat definition whatever the file's extension, and the window
            // below is opened with .dat as well.
            textEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(".dat");

            // The document reads the file from disk. Its Data becomes the editor text, and
            // IsModified is reset afterwards so that loading does not mark the editor as changed.
            var document = new FileSystemDocument(new FileInfo(filePath));
            // A status bar is docked at the bottom and a marker bar at the right before the
            // container is wrapped in an EditorControlBase.
            var eHost = new EditorContainer(textEditor);
            var eStatusbar = new EditorStatusBar(textEditor, document);
            eHost.Add(eStatusbar, Dock.Bottom);
            var eMarkerbar = new MarkerBar(textEditor);
            eHost.Add(eMarkerbar, Dock.Right);
            var editor = new EditorControlBase(eHost, false);

            textEditor.Text = document.Data as string;
            textEditor.IsModified = false;
            textEditor.IsReadOnly = false;
            // The frame gets the full path as caption, the extension as icon name and the
            // document, and EndInit is called once all three are set.
            editorFrame = uiFramework.OpenEditorWindow(".dat", editor);
            editorFrame.Caption = filePath;
            editorFrame.IconName = extention;
            editorFrame.Document = document;
            editorFrame.EndInit();

            return textEditor;
        }

        public bool? ShowDialog(Window window)
        {
            throw new NotSupportedException();
        }

        public LandaliaTextEditor GetEditor(string path)
        {
            throw new NotSupportedException();
        }

        public IMessageBox GetMessageBox()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IOptionsProvider Members

        /// <summary>
        /// Returns null when no options provider was supplied. In that case SaveOptions does
        /// nothing.
        /// </summary>
        public EditorOptions GetOptions(LandaliaTextEditor editor)
        {
            return optionsProvider?.GetOptions(editor);
        }

        public void SaveOptions(EditorOptions options)
        {
            optionsProvider?.SaveOptions(options);
        }

        #endregion

        private void Navigate(NavigationInfo info)
        {
            textEditor.FoldsClosedByDefault = false;

            textEditor.Focus();
            textEditor.ScrollTo(info.Line, info.Column);
            textEditor.TextArea.Caret.Line = info.Line;
            textEditor.TextArea.Caret.Column = info.Column;

            if (info.Lentgh != 0)
                textEditor.Select(info.Line, info.Column, info.Lentgh);
        }

        /// <summary>
        /// Model manager keyed by the file path itself: that one path is its owner, its only
        /// initial file and its only possible source.
        /// </summary>
        internal class SingleFileModelManager : KrlModelManager<string>
        {
            private IOutputWindow traceLogger;

            public SingleFileModelManager(string filePath)
            {
                Path = filePath;
            }

            #region KrlModelManager

            public string Path { get; }

            public IOutputWindow TraceLogger
            {
                get
                {
                    // The output window is fetched on first access and cached in the field
                    // afterwards.
                    return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.EditorsAdapter"));
                }
            }

            #endregion KrlModelManager

            #region Overrides

            protected override KrlModel CreateKrlModel(string owner, string filePath)
            {
                // owner and filePath are ignored. Every model is built the same way, with the
                // default system modules provider.
                return KrlModel.ForKrlModelManager(this).WithDefaultSystemModulesProvider().Build();
            }

            protected override LazyModel CreateLazyModel(string owner, KrlModel krlModel)
            {
                return new LazyModel(krlModel, this);
            }

            protected override IEnumerable<string> GetInitialFilePaths(string owner)
            {
                yield return Path;
            }

            protected override string GetOwner(string hintPath)
            {
                // The comparison ignores case, so C:\R1\Prog.src and c:\r1\prog.SRC give the same
                // owner. Any other path has no owner.
                if (!string.Equals(hintPath, Path, StringComparison.OrdinalIgnoreCase))
                    return null;

                return Path;
            }

            protected override IKrlSource CreateDefaultSource(string filePath)
            {
                // A source is created only for the managed path, and only when it is a KRL file
                // that exists on disk. Otherwise the result is null.
                if (string.Equals(filePath, Path, StringComparison.OrdinalIgnoreCase) && filePath.IsKrlFile() && File.Exists(filePath))
                {
                    return new SingleFileSource(filePath);
                }

                return null;
            }

            #endregion Overrides
            /// <summary>
            /// Reads and writes the file directly on every access, and caches nothing.
            /// </summary>
            internal class SingleFileSource : IKrlSource
            {
                #region Events

                public event EventHandler<KrlSourceChangedEventArgs> Changed;

                #endregion Events

                public SingleFileSource([NotNull] string filePath)
                {
                    // A null path throws ArgumentNullException immediately.
                    FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
                }

                #region IKrlSource

                public string FilePath { get; }

                /// <summary>
                /// Evaluated on every access. File.GetAttributes throws when the file does not
                /// exist.
                /// </summary>
                public bool IsReadOnly => (File.GetAttributes(FilePath) & FileAttributes.ReadOnly) != 0;

                public bool Exists => File.Exists(FilePath);

                /// <summary>
                /// Reports the class name, not the file name.
                /// </summary>
                public string Name => GetType().Name;

                public string Text
                {
                    get
                    {
                        return File.ReadAllText(FilePath);
                    }

                    set
                    {
                        // The file is written first and Changed is raised afterwards with
                        // immediate update mode, so listeners reading Text get the new content.
                        File.WriteAllText(FilePath, value);
                        Changed?.Invoke(this, new KrlSourceChangedEventArgs(FilePath, this, ModelUpdateMode.Immediate));
                    }
                }

                public void UpdateComplete(KrlModel model)
                {
                    // not used
                }
                #endregion
            }
        }
    }
}
