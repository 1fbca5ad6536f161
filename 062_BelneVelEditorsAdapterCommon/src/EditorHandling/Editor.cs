using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using Syritia.Documents;
using Syritia.UIFramework;
using BelneVel.EditorsAdapter.Common.Documents;

namespace BelneVel.EditorsAdapter.Common.EditorHandling
{
    /// <summary>
    /// Implements the <see cref="IEditor"/> interface
    /// </summary>
    public class Editor : IEditor
    {
        private bool disposed;
        private IDocument2 document;

        /// <summary>
        /// Initializes an instance of class <see cref="Editor"/>
        /// </summary>
        /// <param name="control"><see cref="LandaliaTextEditor"/> instance</param>
        /// <param name="document">Document instance</param>
        /// <param name="editorControl"></param>
        /// <param name="frame"></param>
        /// <param name="isSolutionDependant"></param>
        internal Editor([NotNull] LandaliaTextEditor control, [NotNull] IDocument2 document,
            [NotNull] IEditorControl editorControl, [NotNull] IEditorFrame2 frame,
            bool isSolutionDependant)
        {
            Control = control ?? throw new ArgumentNullException("control");
            Document = document ?? throw new ArgumentNullException("document");
            EditorControl = editorControl ?? throw new ArgumentNullException("editorControl");
            Frame = frame ?? throw new ArgumentNullException("frame");
            IsSolutionDependant = isSolutionDependant;

            // Only DocumentBase raises FrameCaptionUpdated, so only those documents keep the frame
            // caption in sync; the handler is removed again in Dispose.
            if (Document is DocumentBase doc)
            {
                doc.FrameCaptionUpdated += OnFrameCaptionUpdated;
            }
        }

        private void OnFrameCaptionUpdated(object sender, EventArgs e)
        {
            if (sender is DocumentBase documentBase)
            {
                Frame.Caption = documentBase.FrameCaption;
            }
        }

        /// <summary>
        /// Gets the file path of this editor
        /// </summary>
        public string FilePath => Control.FilePath;

        /// <summary>
        /// Gets the title of this editor.
        /// </summary>
        public string Caption => Frame.Caption;

        /// <summary>
        /// Copies the editor content to the document
        /// </summary>
        public void UpdateDocument()
        {
            ((DocumentBase) Document).Data = Control.GetText();
        }

        /// <summary>
        /// Saves this editor
        /// </summary>
        public virtual void Save()
        {
            // We don't need to save if the control content is the same (i.e not modified)
            if (EditorControl.IsModified)
            {
                // Document.Save first calls the Update delegate set by the Document setter, which
                // copies the editor text into the document before it is written.
                Document.Save();
                // Marks the current text as persisted so IsModified reads false until the next
                // edit.
                EditorControl.NotifyContentPersistent();
            }
        }

        /// <summary>
        /// Event that fires when this editor is closed
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Activates this editor
        /// </summary>
        public void Activate()
        {
            Frame.Activate();
        }

        /// <summary>
        /// Gets the <see cref="LandaliaTextEditor"/> control of this editor
        /// </summary>
        public LandaliaTextEditor Control { get; }

        /// <summary>
        /// Gets whether the control was modified since it was last opened or saved
        /// </summary>
        public bool IsModified => EditorControl.IsModified;

        /// <summary>
        /// Hides this editor
        /// </summary>
        public void Hide()
        {
            Frame.Visible = false;
        }

        /// <summary>
        /// Shows this editor
        /// </summary>
        public void Show()
        {
            Frame.Visible = true;
        }

        /// <summary>
        /// Updates the <see cref="LandaliaTextEditor"/> control of this editor if the file system content has changed.
        /// </summary>
        public void UpdateEditor()
        {
            ((DocumentBase) Document).Data = null;
            // Clearing Data first makes an ExternalFileDocument reload from its source on this
            // read instead of returning the cached text.
            Control.SetText((string) Document.Data);
            EditorControl.NotifyContentPersistent();
        }

        /// <summary>
        /// Updates the <see cref="LandaliaTextEditor" /> control of this editor
        /// if the file system content has changed.
        /// </summary>
        /// <param name="checkIfRequired">if set to true (default), checks if content of the <see cref="LandaliaTextEditor" />
        /// differs from the document before setting the document content into the <see cref="LandaliaTextEditor" /></param>
        public void UpdateEditor(bool checkIfRequired)
        {
            ((DocumentBase)Document).Data = null;
            // Data was just cleared, so this read reloads the content from the source for an
            // ExternalFileDocument.
            string content = (string)Document.Data;
            // Skipping SetText when the text is equal leaves the caret, undo history and modified
            // state untouched.
            if (checkIfRequired && Control.GetText().Equals(content))
            {
                return;
            }

            Control.SetText(content);
            EditorControl.NotifyContentPersistent();
        }

        /// <summary>
        /// Occurs when editor is activated
        /// </summary>
        public event EventHandler Activated;

        /// <summary>
        /// Occurs when editor is deactivated
        /// </summary>
        public event EventHandler Deactivated;

        /// <summary>
        /// Closes this editor without prompting the user to save
        /// </summary>
        public bool Close()
        {
            // Raises Frame.Closed, which reaches OnClosed through the handler added in
            // InitialShow, so the manager removes and disposes this editor.
            Frame.CloseWithoutCheck();
            return true;
        }


        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets whether this editor uses a <see cref="BelneVel.EditorsAdapter.Common.Documents.ExternalFileDocument"/>.
        /// </summary>
        public bool IsSolutionDependant { get; private set; }

        /// <summary>
        /// Gets or sets the document that this editor was created from.
        /// </summary>
        public IDocument2 Document
        {
            get { return document; }
            set
            {
                if (value is DocumentBase doc)
                {
                    // Hooks UpdateDocument so that every DocumentBase.Save pulls the latest editor
                    // text first; a replaced document gets the same hook.
                    doc.Update = UpdateDocument;
                }
                document = value;
            }
        }

        /// <summary>
        /// Gets or sets the editor control wrapper object.
        /// </summary>
        public IEditorControl EditorControl { get; set; }

        /// <summary>
        /// Gets or sets the frame containing this editor.
        /// </summary>
        public IEditorFrame2 Frame { get; set; }

        /// <summary>
        /// Gets whether this editor is disposed.
        /// </summary>
        internal bool Disposed => disposed;


        internal void InitialShow()
        {
            // Closed must be hooked before EndInit so that a close during frame initialization
            // still reaches the manager.
            Frame.Closed += (s, e) => OnClosed();
            Frame.EndInit();
        }

        /// <summary>
        /// Called by <see cref="EditorManager"/> when editor is activated.
        /// </summary>
        internal void OnActivated()
        {
            Control.OnActivated();
            Activated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called by <see cref="EditorManager"/> when editor is deactivate.
        /// </summary>
        internal void OnDeactivate()
        {
            Control.OnDeactivate();
            Deactivated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Disposes this editor
        /// </summary>
        /// <param name="disposing">Whether it is calling from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposal runs only once, but disposed is set even when called with disposing false.
            if (!disposed)
            {
                if (disposing)
                {
                    (EditorControl as IDisposable)?.Dispose();

                    if (Document is DocumentBase doc)
                    {
                        doc.FrameCaptionUpdated -= OnFrameCaptionUpdated;
                    }
                    (Document as IDisposable)?.Dispose();
                    Control?.Dispose();
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Raises the closed event
        /// </summary>
        protected virtual void OnClosed()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Implements event args when <see cref="IEditorManager.CurrentEditorChanged"/> is raised
    /// </summary>
    public class EditorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of class <see cref="EditorChangedEventArgs"/>
        /// </summary>
        public EditorChangedEventArgs(IEditor last, IEditor current)
        {
            this.Last = last;
            this.Current = current;
        }

        /// <summary>
        /// Gets the current editor
        /// </summary>
        public IEditor Current { get; private set; }

        /// <summary>
        /// Gets the last editor
        /// </summary>
        public IEditor Last { get; private set; }
    }
}
