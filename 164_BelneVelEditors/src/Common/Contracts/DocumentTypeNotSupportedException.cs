namespace BelneVel.Editors.Common.Contracts
{
    public class DocumentTypeNotSupportedException : DocumentOpenFailedException
    {
        /// <summary>
        /// documentType is optional and may stay null.
        /// </summary>
        public DocumentTypeNotSupportedException(string localizedMessage, string documentType = null) : base(localizedMessage)
        {
            DocumentType = documentType;
        }

        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public string DocumentType { get; private set; }
    }
}
