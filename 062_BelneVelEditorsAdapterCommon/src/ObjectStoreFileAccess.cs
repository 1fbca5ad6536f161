namespace BelneVel.EditorsAdapter.Common
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Threading;

    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    using ICSharpCode.AvalonEdit;
    using ICSharpCode.AvalonEdit.Document;

    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces.TextEditor;
    using BelneVel.CoreUtil.IO;
    using BelneVel.Editors.Common;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.Editors.Krl;
    using BelneVel.EditorsAdapter.Common.Documents;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;

    using Path = System.IO.Path;

    /// <summary>
    /// Provides Basic File Access methods
    /// Acts as bridge between the core and the GERDA Editors.
    /// </summary>
    public class ObjectStoreFileAccess : IFileAccess, IExternalFileAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectStoreFileAccess"/> class.
        /// </summary>
        /// <param name="uiFramework">The ui framework.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="krlModelManager">The KRL model manager.</param>
        public ObjectStoreFileAccess(IUIFramework2 uiFramework, IObjectStore objectStore, IKrlModelManager krlModelManager)
        {
            UiFramework = uiFramework;
            ObjectStore = objectStore;
            KrlModelManager = krlModelManager;
        }

        #region Public Properties
        /// <summary>
        /// Gets the KRL model manger.
        /// </summary>
        public IKrlModelManager KrlModelManager
        {
            get;
        }

        #endregion

        #region Explicit Implementations

        /// <summary>
        /// Gets content from the editor or object store.
        /// </summary>
        /// <param name="filePath">Path of the file in the object store or URI.</param>
        /// <returns>
        /// Content of the file.
        /// </returns>
        string IExternalFileAccess.GetText(string filePath)
        {
            return GetText(EnsureArchiveFileUri(filePath));
        }

        /// <summary>
        /// Sets the text in editor or object store.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="text">The text.</param>
        void IExternalFileAccess.SetText(string path, string text)
        {
            SetText(EnsureArchiveFileUri(path), text);
        }

        /// <summary>
        /// Gets content of a given line from the editor or object store.
        /// </summary>
        /// <param name="filePath">Path of the file in the object store.</param>
        /// <param name="line">Number of the line, starting at line 1. </param>
        /// <returns>Content of the file for the given line.</returns>
        string IExternalFileAccess.GetText(string filePath, int line) =>
            this.GetText(EnsureArchiveFileUri(filePath), line);

        /// <summary>
        /// Determines whether the file is readonly or not
        /// </summary>
        /// <param name="filePath">The file path within the object store</param>
        /// <returns>true, if the file is readonly; otherwise false;</returns>
        bool IExternalFileAccess.IsReadonly(string filePath) =>
            this.IsReadonly(EnsureArchiveFileUri(filePath));

        /// <summary>
        /// Opens a filepath in a read only mode. Before returning the stream, the original content gets copied into a memory stream to ensure,
        /// that the stream is readable. The users needs to close the stream.
        /// </summary>
        /// <param name="filePath">File path within the object store.</param>
        /// <returns>
        /// Null, if the file does not exist. Otherwise a memory stream will be returned
        /// </returns>
        public Stream OpenRead(string filePath)
        {
            string content;

            // Only archive file URIs can match an open editor; a plain object store path skips
            // this lookup and goes on to the object store.
            var editor = this.GetTextEditor(filePath);
            if (editor != null)
            {
                content = string.Empty;
                // The editor text is read on the editor's dispatcher thread, so this works from
                // any calling thread. The text is re-encoded as UTF-8, whatever encoding the file
                // has on disk.
                editor.Dispatcher.Invoke(() => content = editor.Text);
                return new MemoryStream(Encoding.UTF8.GetBytes(content));
            }

            // object store can contains SM, PSM and SMX files
            if (SystemModule.IsOperate(filePath))
            {
                // System modules are never opened as a stream here; callers get null, the same as
                // for a file that does not exist.
                return null;
            }

            var file = this.GetArchiveFile(filePath);
            if (file != null && file.Exists)
            {
                // The caller owns the returned stream and must dispose it.
                return file.OpenRead();
            }

            return null;
        }

        /// <summary>
        /// Gets the text from the given path.
        /// </summary>
        /// <param name="filePath">Path of the file in the object store or URI</param>
        /// <returns>
        /// Text of the File.
        /// </returns>
        public string GetText(string filePath)
        {
            string content;

            // Open editors take precedence, so unsaved changes are returned instead of the stored
            // content.
            var editor = this.GetTextEditor(filePath);
            if (editor != null)
            {
                content = string.Empty;
                editor.Dispatcher.Invoke(() => content = editor.Text);
                return content;
            }

            // object store can contains SM, PSM and SMX files
            if (SystemModule.IsOperate(filePath))
            {
                // read from object store for KRL
                return this.ReadOperate(filePath);
            }

            var file = this.GetArchiveFile(filePath);
            if (file != null && file.Exists)
            {
                using (var stream = file.OpenRead())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            // Missing files yield an empty string, so callers cannot tell a missing file from an
            // empty one.
            return string.Empty;
        }

        /// <summary>
        /// Gets content of the file addressed with filename that is stored in the object store
        /// </summary>
        /// <param name="filePath">Path of the file in the object store.</param>
        /// <param name="line">Number of the line, starting at line 1.</param>
        /// <returns>
        /// Content of the file for the given line.
        /// </returns>
        public string GetText(string filePath, int line)
        {
            // object store can contains SM, PSM and SMX files
            if (SystemModule.IsOperate(filePath))
            {
                // The system-module check runs before the path is turned into a URI, because
                // system modules are read through the KRL model manager.
                return this.ReadOperateLine(filePath, line);
            }

            var uri = ExternalFilesUtilities.CreateArchiveFileUri(filePath);
            return this.GetText(uri, line);
        }

        /// <summary>
        /// Sets the text of the given path
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="text">The text.</param>
        public void SetText(string path, string text)
        {
            var editor = this.GetTextEditor(path);
            if (editor != null)
            {
                // The text is set directly when already on the UI thread; a blocking Invoke from
                // that thread is not needed.
                if (editor.Dispatcher.CheckAccess())
                {
                    editor.Text = text;
                }
                else
                {
                    editor.Dispatcher.Invoke(() => editor.Text = text);
                }

                // Once an open editor has taken the text, the object store file is not written;
                // saving is left to the editor.
                return;
            }

            var file = this.GetArchiveFile(path);
            if (file != null && file.Exists)
            {
                Encoding encoding;
                using (var stream = file.OpenRead())
                {
                    // The encoding is read in a separate pass, before the file is opened for
                    // writing, so the rewritten file keeps its original encoding.
                    encoding = EncodedStreamReader.GetEncoding(stream);
                }

                using (var stream = file.OpenWrite())
                {
                    using (var writer = new StreamWriter(stream, encoding))
                    {
                        // Paths that do not resolve to an existing file are silently ignored; no
                        // new file is created.
                        writer.Write(text);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the file is readonly or not
        /// </summary>
        /// <param name="filePath">The file path within the object store</param>
        /// <returns>
        /// true, if the file is readonly; otherwise false;
        /// </returns>
        public bool IsReadonly(string filePath)
        {
            var editor = this.GetTextEditor(filePath);
            if (editor != null)
            {
                return editor.IsReadOnly;
            }

            // Files with no open editor are always reported as writable.
            return false;
        }

        /// <summary>
        /// Determines weather the given file path exists in the object store.
        /// </summary>
        /// <param name="path">Path to file in the object store.</param>
        /// <returns>
        /// true, if the file exists; otherwise false.
        /// </returns>
        public bool FileExists(string path)
        {
            var file = this.GetArchiveFile(path);
            return file != null && file.Exists;
        }
        #endregion

        private static string EnsureArchiveFileUri(string filePath)
        {
            // Converts object store paths to the URI form used to match editor file paths. Strings
            // that are already URIs pass through unchanged.
            if (!ExternalFilesUtilities.IsArchiveFileUri(filePath))
            {
                filePath = ExternalFilesUtilities.CreateArchiveFileUri(filePath).ToString();
            }

            return filePath;
        }

        /// <summary>
        /// Gets or sets the object store.
        /// </summary>
        public IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// Read-Write reference to the UI Framework Service
        /// </summary>
        public IUIFramework2 UiFramework { get; set; }

        /// <summary>
        /// Gets content from the editor or object store.
        /// </summary>
        /// <param name="uri">URI to get the content from</param>
        /// <returns>
        /// Content of the located resource or empty string, if not available.
        /// </returns>
        public string GetText(Uri uri)
        {
            foreach (var editor in this.UiFramework.Editors)
            {
                // The URIs are compared with Uri equality. Only KrlEditor controls are read here;
                // other matching editors fall through to the object store.
                if (editor.Document != null && editor.Document.Uri == uri)
                {
                    var krlEditor = editor.Control as BelneVel.Editors.Krl.KrlEditor;
                    if (krlEditor != null)
                    {
                        string content = string.Empty;

                        var dispatcher = krlEditor.Dispatcher;
                        dispatcher.Invoke(() => content = krlEditor.Text);
                        return content;
                    }
                }
            }

            var file = ExternalFilesUtilities.GetArchiveFile(uri, this.ObjectStore);
            if (file != null && file.Exists)
            {
                using (var stream = file.OpenRead())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the text from the located resource on the given line number
        /// </summary>
        /// <param name="uri">URI to get the content from</param>
        /// <param name="line">Number of the line, starting at line 1.</param>
        /// <returns>Content of the file for the given line.</returns>
        public string GetText(Uri uri, int line)
        {
            var document = this.GetDocument(uri);
            // Line numbers start at 1. A number outside the document's range makes GetLineByNumber
            // throw; it does not return null.
            var l = document?.GetLineByNumber(line);
            return document == null ? null : document.GetText(l);
        }

        /// <summary>
        /// Gets the document requested by its uri. Operation is threadsave.
        /// </summary>
        /// <param name="uri">The uri.</param>
        /// <returns>The Document or null if not available.</returns>
        private TextDocument GetDocument(Uri uri)
        {
            foreach (var editor in this.UiFramework.Editors)
            {
                if (editor.Document != null && editor.Document.Uri == uri)
                {
                    LandaliaTextEditor textEditor = GetEditor(editor);
                    if (textEditor == null)
                    {
                        // If the matching frame holds no text editor, the loop stops and the
                        // method falls back to reading the file from the object store.
                        break;
                    }

                    string text = null;

                    // The editor text is read on the dispatcher, and a detached copy owned by the
                    // calling thread is returned, so later reads need no marshalling.
                    textEditor.Dispatcher.Invoke(() => text = textEditor.Document.Text);
                    return new TextDocument(text);
                }
            }

            var file = ExternalFilesUtilities.GetArchiveFile(uri, this.ObjectStore);
            if (file != null && file.Exists)
            {
                using (var stream = file.OpenRead())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        // When no editor has the file open, a new detached document is built from
                        // the stored content.
                        return new TextDocument(reader.ReadToEnd());
                    }
                }
            }

            return null;
        }

        private static LandaliaTextEditor GetEditor(IEditorFrame2 editor)
        {
            var editorControlBase = editor.Control as EditorControlBase;
            // The editor is tried through EditorControlBase first, then EditorContainer, then the
            // control itself. GetTextEditor(IEditorFrame2) uses the same order.
            var ec = editorControlBase?.Editor;
            if (ec == null)
            {
                var controlContainer = editor.Control as EditorContainer;
                if (controlContainer != null)
                {
                    ec = controlContainer.Editor;
                }

                ec = ec ?? editor.Control as LandaliaTextEditor;
            }

            return ec;
        }

        /// <summary>
        /// Gets the archive file from the object store or uiframework
        /// </summary>
        /// <param name="filePath">the file path, might be an uri or a file path</param>
        /// <returns>null, if the file could not be found in the object store</returns>
        private IArchiveFile GetArchiveFile(string filePath)
        {
            var uri = ExternalFilesUtilities.CreateArchiveFileUri(filePath);
            return ExternalFilesUtilities.GetArchiveFile(uri, this.ObjectStore);
        }

        /// <summary>
        /// Gets the editor object of a given editor frame. This returns the LandaliaTextEditor
        /// for the normal KRL editor, but null for any other editor.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <returns>LandaliaTextEditor or null</returns>
        private LandaliaTextEditor GetTextEditor(IEditorFrame2 frame)
        {
            if (frame == null)
            {
                return null;
            }

            var krlEditor = frame.Control as EditorControlBase;
            if (krlEditor != null)
            {
                return krlEditor.Editor;
            }

            // handle the case, it's an Object Store file
            var editorContainer = frame.Control as EditorContainer;
            if (editorContainer != null)
            {
                return editorContainer.Editor;
            }

            return frame.Control as LandaliaTextEditor;
        }

        /// <summary>
        /// Gets the editor object of a given editor file. This returns the LandaliaTextEditor
        /// for the normal KRL editor, but null for any other editor.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>LandaliaTextEditor or null</returns>
        private LandaliaTextEditor GetTextEditor(string filePath)
        {
            if (!ExternalFilesUtilities.IsArchiveFileUri(filePath))
            {
                return null;
            }

            foreach (var editor in this.UiFramework.Editors)
            {
                LandaliaTextEditor frame = this.GetTextEditor(editor);
                // File paths are matched without regard to case.
                if (frame != null && frame.FilePath.Equals(filePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return frame;
                }
            }

            return null;
        }

        #region Read Operate

        /// <summary>
        /// Reads all content from the object store
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>Content of the System module</returns>
        private string ReadOperate(string filePath)
        {
            // operate files are set in context
            IKrlModule module = this.KrlModelManager.GetModule(filePath);
            // System modules are resolved through the KRL model, not through the archive path.
            if (module?.SystemModule != null)
            {
                using (var sr = new StreamReader(module.SystemModule.OpenRead()))
                {
                    return sr.ReadToEnd();
                }
            }

            return null;
        }

        /// <summary>
        /// Reads a single line from the object store
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <param name="line">Line (1..MaxLines)</param>
        /// <returns>Content of the System module</returns>
        private string ReadOperateLine(string filePath, int line)
        {
            // operate files are set in context
            IKrlModule module = this.KrlModelManager.GetModule(filePath);
            if (module?.SystemModule != null)
            {
                using (var sr = new StreamReader(module.SystemModule.OpenRead()))
                {
                    string s;
                    int i = 0;
                    // Reads forward until line number 'line'. If the module is shorter, the result
                    // is null. For line <= 0 the loop never matches, so it runs to the end of the
                    // file and returns null.
                    do
                    {
                        i++;
                        s = sr.ReadLine();
                    }
                    while (line != i && s != null);

                    return s;
                }
            }

            return null;
        }

        #endregion
    }
}
