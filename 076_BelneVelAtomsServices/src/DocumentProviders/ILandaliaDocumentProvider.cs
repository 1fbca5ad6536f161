/*
 * Extends the document provider contract with closing, registering and updating documents, open
 * checks by document or by URI, and a DocumentClosed event. Close comes with and without a save
 * flag.
 */
using System;
using Syritia.Documents;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public interface ILandaliaDocumentProvider : IDocumentProvider2
    {
        #region events

        event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        #endregion

        #region methods

        void Close(IDocument2 document, bool saveBevoreClosing);

        void Close(IDocument2 document);

        void RegisterDocument(IDocument2 document);

        bool IsOpen(IDocument2 document);

        bool IsOpen(Uri uri);

        object UpdateDocument(IDocument2 document);

        #endregion
    }
}
