namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System;

    /// <summary>
    /// Provides arguments for merge editor errors.
    /// </summary>
    internal class MergeEditorErrorEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeEditorErrorEventArgs" /> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="isSyntaxError">if set to <c>true</c> [is syntax error].</param>
        public MergeEditorErrorEventArgs(string errorMessage, bool isSyntaxError)
        {
            // Both values are fixed at construction.
            this.ErrorMessage = errorMessage;
            // True only for errors produced by the merge itself; file and unexpected failures pass
            // false.
            this.IsSyntaxError = isSyntaxError;
        }

        #endregion

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is syntax error.
        /// </summary>
        /// <value><c>true</c> if this instance is syntax error; otherwise, <c>false</c>.</value>
        public bool IsSyntaxError { get; }
    }
}
