namespace BelneVel.Krl2.ErrorHandling
{
    /// <summary>
    /// Enumeration of possible error sources in error list items.
    /// </summary>
    public enum ErrorSource
    {
        /// <summary>
        /// Unknown or unspecified error source.
        /// </summary>
        Unknown,
        /// <summary>
        /// Lexer/tokenizer detected an error.
        /// </summary>
        Lexer,
        /// <summary>
        /// Parser detected an error.
        /// </summary>
        Parser,
        /// <summary>
        /// Transformer detected an error.
        /// </summary>
        Transformer,
        /// <summary>
        /// Model code detected an error.
        /// </summary>
        Model
    }
}
