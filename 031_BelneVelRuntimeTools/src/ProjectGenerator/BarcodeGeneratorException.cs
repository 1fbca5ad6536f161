namespace BelneVel.RuntimeTools.ProjectGenerator
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception which is thrown when something with the
    /// generation of barcodes from an ATD failed.
    /// </summary>
    [Serializable]
    public class BarcodeGeneratorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGeneratorException"/> class.
        /// </summary>
        public BarcodeGeneratorException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGeneratorException"/> class.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public BarcodeGeneratorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGeneratorException"/> class.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="inner">
        /// The inner exception.
        /// </param>
        public BarcodeGeneratorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGeneratorException"/> class.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        protected BarcodeGeneratorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
