namespace BelneVel.TransformationService
{
    /// <summary>
    /// Helper class, provides a header and the corresponding code generation information 
    /// </summary>
    public class CodeGenerationProgressInfo
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="header">The header of the information</param>
        /// <param name="message">The code generation information</param>
        public CodeGenerationProgressInfo(string header, string message)
        {
            // Both values are stored unchecked and may be null.
            Header = header;
            Message = message;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the header of the code generation information
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the code generation information
        /// </summary>
        public string Message { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns the <code>Message</code> property, so that in a list the message is displayed
        /// </summary>
        /// <returns>The<code>Message</code> property</returns>
        public override string ToString()
        {
            // Only the message is shown in list controls, and the header is not. A null Message
            // makes the item display as an empty entry.
            return Message;
        }

        #endregion Methods
    }
}
