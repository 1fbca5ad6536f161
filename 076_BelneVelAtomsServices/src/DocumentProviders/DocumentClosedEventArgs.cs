/*
 * Event data for a closed-document notification, carrying the document that was closed.
 */
using System;
using Syritia.Documents;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public class DocumentClosedEventArgs : EventArgs
    {
        private readonly IDocument2 doc;

        public DocumentClosedEventArgs(IDocument2 document)
        {
            this.doc = document;
        }

        public IDocument2 Document
        {
            get { return doc; }
        }
    }
}
