namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System;

    /// <summary>
    ///     Provides the event args for imports.
    /// </summary>
    public class ImportEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImportEventArgs" /> class.
        /// </summary>
        /// <param name="canceled">
        ///     The canceled.
        /// </param>
        /// <param name="mergedFileContent">
        ///     The merged file content.
        /// </param>
        /// <param name="destinationPath">
        ///     The destination path.
        /// </param>
        public ImportEventArgs(bool canceled, string mergedFileContent, string destinationPath)
        {
            // Canceled is the only property that stays settable after construction.
            this.Canceled = canceled;
            this.MergedFileContent = mergedFileContent;
            this.DestinationPath = destinationPath;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether the operation was canceled.
        /// </summary>
        public bool Canceled { get; set; }

        /// <summary>
        ///     Gets the destination path.
        /// </summary>
        public string DestinationPath { get; }

        /// <summary>
        ///     Gets the merged file content.
        /// </summary>
        public string MergedFileContent { get; }

        #endregion
    }
}
