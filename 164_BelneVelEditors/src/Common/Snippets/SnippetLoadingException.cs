using System;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    ///     The exception that is thrown when loading a snippet file fails.
    /// </summary>
    public class SnippetLoadingException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SnippetLoadingException" /> class.
        /// </summary>
        public SnippetLoadingException(string message)
            : base(message)
        {
        }
    }
}
