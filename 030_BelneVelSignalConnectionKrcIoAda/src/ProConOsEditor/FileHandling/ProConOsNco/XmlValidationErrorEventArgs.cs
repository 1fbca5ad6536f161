namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOsNco
{
    using System;
    using System.Xml;

    /// <summary>
    /// One error the XML validator found: its message and, where known, the line and column it stands at.
    /// </summary>
    public class XmlValidationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// An error without a position.
        /// </summary>
        public XmlValidationErrorEventArgs(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// An error at the position of the line info (none when it has no line info).
        /// </summary>
        public XmlValidationErrorEventArgs(string message, IXmlLineInfo lineInfo)
            : this(message, lineInfo, lineInfo != null && lineInfo.HasLineInfo() ? lineInfo.LinePosition : 0)
        {
        }

        /// <summary>
        /// An error in the line of the line info, at the given column.
        /// </summary>
        public XmlValidationErrorEventArgs(string message, IXmlLineInfo lineInfo, int column)
        {
            this.Message = message;
            this.HasLineInfo = lineInfo != null && lineInfo.HasLineInfo();
            this.LineNumber = this.HasLineInfo ? lineInfo.LineNumber : 0;
            this.LinePosition = this.HasLineInfo ? column : 0;
        }

        /// <summary>
        /// Gets the validator's message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the error has a line (and column).
        /// </summary>
        public bool HasLineInfo { get; private set; }

        /// <summary>
        /// Gets the line of the error (1-based; 0 without line info).
        /// </summary>
        public int LineNumber { get; private set; }

        /// <summary>
        /// Gets the column of the error (0 without line info).
        /// </summary>
        public int LinePosition { get; private set; }
    }
}
