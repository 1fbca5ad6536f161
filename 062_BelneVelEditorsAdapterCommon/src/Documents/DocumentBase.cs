/*
 * Abstract base for editor documents, where subclasses supply the URI, type, data and read-only
 * state and implement SaveOverride. Save first calls the Update callback so the owner can push
 * pending editor text into Data, then runs SaveOverride. Any failure is shown in a message box and
 * then rethrown. FrameCaption falls back to the URI string and raises FrameCaptionUpdated whenever
 * it is set, which lets an owning editor keep its frame title in step.
 */
using System;
using System.IO;
using BelneVel.EditorsAdapter.Common.Properties;
using Syritia.Documents;
using System.Windows;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    /// <summary>
    /// Implements the <see cref="IDocument2"/> interface, serving as the base class for all documents.
    /// </summary>
    public abstract class DocumentBase : IDocument2, IEncodedDocument
    {
        private string frameCaption;

        public abstract Uri Uri { get; }

        public abstract string DocumentType { get; }

        public abstract object Data { get; set; }

        public abstract bool ReadOnly { get; }

        #region Interface Implementation

        public Stream GetStream()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Saves this document.
        /// </summary>
        public virtual void Save()
        {
            // Runs before SaveOverride so Data holds the latest content. With no callback set,
            // Save writes whatever Data already holds.
            Update?.Invoke();

            try
            {
                SaveOverride();
            }
            catch (Exception ex)
            {
                // Save failures are shown to the user and rethrown, so callers such as
                // Editor.Save do not mark the content persistent.
                MessageBox.Show(ex.Message, Resources.SaveFailed, MessageBoxButton.OK, MessageBoxImage.Hand);
                throw;
            }
        }

        public void AddReference()
        {
            throw new NotImplementedException();
        }

        public void Release()
        {
        }

        public bool RequestWriteAccess()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// The as cast yields null when the provider does not also implement IDocumentProvider.
        /// </summary>
        IDocumentProvider IDocument.Provider => Provider as IDocumentProvider;

        object IDocument.Data
        {
            get { return Data; }
            set { Data = value; }
        }

        public virtual void ReloadData()
        {
        }

        /// <summary>
        /// Saves this document.
        /// </summary>
        protected abstract void SaveOverride();

        public IDocumentProvider2 Provider { get; private set; }

        public System.Action Update { get; set; }

        public event EventHandler<DocumentDataEventArgs> UpdateData;
        public event EventHandler<EventArgs> FrameCaptionUpdated;

        public string FrameCaption
        {
            // Without an explicitly set caption, the URI's original string is used, so the Uri
            // property must not be null when no caption was set.
            get { return frameCaption ?? Uri.OriginalString; }
            set
            {
                frameCaption = value;
                // The event is raised on every set, even for an unchanged value or null. Setting
                // null makes the getter fall back to the URI again.
                FrameCaptionUpdated?.Invoke(this, new EventArgs());
            }
        }

        public virtual void UpdateUri(Uri newUri)
        {
            throw new NotImplementedException();
        }

        protected virtual void RaiseUpdateData(DocumentDataEventArgs e)
        {
            UpdateData?.Invoke(this, e);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Defaults to UTF-8 until a subclass or caller replaces it.
        /// </summary>
        public System.Text.Encoding Encoding { get; set; } = System.Text.Encoding.UTF8;
    }
}
