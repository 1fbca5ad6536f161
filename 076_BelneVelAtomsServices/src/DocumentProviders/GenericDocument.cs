/*
 * A document wrapper around a view model that can save itself, identified by an arbitrary object
 * instead of a URI. It has no URI, stream or provider, reports the fixed type "genericnodeeditor",
 * and is never read-only. It refuses write-access requests, and Save hands the work to the view
 * model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public class GenericDocument : Syritia.Documents.IDocument, Syritia.Documents.IDocument2
    {
        #region Constructors

        /// <summary>
        /// Both arguments are required, and each throws ArgumentNullException when null.
        /// </summary>
        public GenericDocument([NotNull] ICanSave viewModel, [NotNull] object documentIdentifier)
        {
            if (viewModel == null) throw new ArgumentNullException("viewModel");
            if (documentIdentifier == null) throw new ArgumentNullException("domainObject");

            this.ViewModel = viewModel;
            this.DocumentIdentifier = documentIdentifier;

        }

        #endregion

        #region Members

        public ICanSave ViewModel { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "object",
            Justification = "Reviewed.")]
        public object DocumentIdentifier { get; set; }

        public Stream GetStream()
        {
            return null;
        }

        public void Save()
        {
            ViewModel.Save();
        }

        #endregion

        #region IDocument Members

        /// <summary>
        /// Reference counting is a no-op for this document, as is Release.
        /// </summary>
        public void AddReference()
        {

        }

        public void Release()
        {

        }

        public bool RequestWriteAccess()
        {
            return false;
        }

        public Uri Uri
        {
            get { return null; }
        }
        public string DocumentType
        {
            get { return "genericnodeeditor"; }
        }

        /// <summary>
        /// Both explicitly implemented Provider properties and the public one return null.
        /// </summary>
        Syritia.Documents.IDocumentProvider2 Syritia.Documents.IDocument2.Provider
        {
            get { return null; }
        }

        Syritia.Documents.IDocumentProvider Syritia.Documents.IDocument.Provider
        {
            get { return null; }
        }

        public Syritia.Documents.IDocumentProvider2 Provider
        {
            get { return null; }
        }
        /// <summary>
        /// Data is stored as given and is not used by Save.
        /// </summary>
        public object Data { get; set; }

        public bool ReadOnly
        {
            get { return false; }
        }

        #endregion

        public event EventHandler<Syritia.Documents.DocumentDataEventArgs> UpdateData;
    }
}
