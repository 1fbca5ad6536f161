using System;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// An error of the connector to be shown to the user.
    /// </summary>
    public class ErrorOccurredEventArgs : EventArgs
    {
        public ErrorOccurredEventArgs(string errorTitle, string errorText, string errorDetails)
        {
            this.ErrorTitle = errorTitle;
            this.ErrorText = errorText;
            this.ErrorDetails = errorDetails;
        }

        /// <summary>
        /// The title of the error.
        /// </summary>
        public string ErrorTitle { get; }

        /// <summary>
        /// The text of the error.
        /// </summary>
        public string ErrorText { get; }

        /// <summary>
        /// The cause of the error.
        /// </summary>
        public string ErrorDetails { get; }
    }
}
