namespace BelneVel.Editors.Common.Contracts
{
    using System;

    /// <summary>
    /// Is thrown when the document open process fails.
    /// </summary>
    [Serializable]
    public class DocumentOpenFailedException : Exception
    {
        /// <summary>
        /// Gets or sets the data source URI.
        /// </summary>
        /// <value>
        /// The data source URI.
        /// </value>
        public string DataSourceUri { get; set; }

        /// <summary>
        /// The standard exception constructors, including the serialization one needed because the
        /// type is Serializable.
        /// </summary>
        public DocumentOpenFailedException()
        { }

        public DocumentOpenFailedException(string message)
            : base(message)
        { }

        public DocumentOpenFailedException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// DataSourceUri is not written to or read from the serialization info, so it is lost
        /// across serialization.
        /// </summary>
        protected DocumentOpenFailedException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
