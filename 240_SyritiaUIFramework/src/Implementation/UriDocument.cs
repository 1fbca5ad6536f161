using System;
using Syritia.Documents;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// A document read from a URI by its provider, as <see cref="Framework.OpenEditor"/> hands it to
    /// the editor factory; saving writes the data back through the same provider.
    /// </summary>
    internal class UriDocument : IDocument2
    {
        public UriDocument(Uri uri, string documentType, object data, bool readOnly, IDocumentProvider2 provider)
        {
            this.Uri = uri;
            this.DocumentType = documentType;
            this.Data = data;
            this.ReadOnly = readOnly;
            this.Provider = provider;
        }

        public event EventHandler<DocumentDataEventArgs> UpdateData;

        public Uri Uri { get; }

        public string DocumentType { get; }

        public object Data { get; set; }

        public bool ReadOnly { get; }

        public IDocumentProvider2 Provider { get; }

        IDocumentProvider IDocument.Provider => this.Provider as IDocumentProvider;

        /// <summary>
        /// Lets the editors put their current data into the document, then saves it through the provider.
        /// </summary>
        public void Save()
        {
            var args = new DocumentDataEventArgs(this.Data);
            this.UpdateData?.Invoke(this, args);
            this.Provider.SaveDocument(this.Uri, this.DocumentType, this.Data);
        }
    }
}
