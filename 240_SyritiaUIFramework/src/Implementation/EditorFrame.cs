using System;
using System.ComponentModel;
using Syritia.Documents;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// The frame of an open editor: its document type, its control, caption and status bar panels. The frame is one
    /// of the framework's editors from its creation; <see cref="EndInit"/> shows it and makes it the current editor,
    /// <see cref="CloseWithoutCheck"/> takes it away. A user interface shows it through the abstract members.
    /// </summary>
    public abstract class EditorFrame : IEditorFrame2, IFrameworkWindow2
    {
        private string caption;
        private bool closed;

        protected EditorFrame(string documentType, object editorControl, Framework parent)
        {
            this.DocumentType = documentType;
            this.Control = editorControl;
            this.Parent = parent;
            this.StatusBarPanels = new StatusBarPanelCollection();
        }

        public event EventHandler Closed;

        public event CancelEventHandler Closing;

        public string Caption
        {
            get
            {
                return this.caption;
            }

            set
            {
                this.caption = value;
                this.ShowCaption(value);
            }
        }

        public object Control { get; }

        public IDocument2 Document { get; set; }

        public string DocumentType { get; }

        public string IconName { get; set; }

        public ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; protected set; }

        public abstract bool Visible { get; set; }

        /// <summary>
        /// Gets the context the commands of the editor run in: its document type.
        /// </summary>
        public string WindowContext
        {
            get
            {
                return this.DocumentType;
            }
        }

        protected Framework Parent { get; }

        /// <summary>
        /// Brings the editor to the front and makes it the current editor.
        /// </summary>
        public virtual void Activate()
        {
            this.ShowFrame(true);
            this.Parent.OnEditorActivated(this);
        }

        public virtual void Close()
        {
            var e = new CancelEventArgs();
            this.Closing?.Invoke(this, e);
            if (!e.Cancel)
            {
                this.CloseWithoutCheck();
            }
        }

        /// <summary>
        /// Takes the editor away from the user interface and the framework's editors and raises <see cref="Closed"/>.
        /// </summary>
        /// <returns>false if the editor was closed before.</returns>
        public virtual bool CloseWithoutCheck()
        {
            if (this.closed)
            {
                return false;
            }

            this.closed = true;
            this.RemoveFrame();
            this.Parent.OnEditorClosed(this);
            this.Closed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Shows the new editor with its caption and makes it the current editor.
        /// </summary>
        public virtual void EndInit()
        {
            this.ShowCaption(this.caption ?? this.DocumentType);
            this.Activate();
        }

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : ((IServiceProvider)this.Parent).GetService(serviceType);
        }

        /// <summary>
        /// Shows the caption on the window of the editor.
        /// </summary>
        protected abstract void ShowCaption(string text);

        /// <summary>
        /// Shows the window of the editor; <paramref name="activate"/> brings it to the front.
        /// </summary>
        protected abstract void ShowFrame(bool activate);

        /// <summary>
        /// Takes the window of the editor away.
        /// </summary>
        protected abstract void RemoveFrame();
    }
}
