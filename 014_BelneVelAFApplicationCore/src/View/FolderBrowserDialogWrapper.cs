using System;
using System.Windows.Forms;

namespace BelneVel.AFApplicationCore.View
{
    /// <summary>
    ///     Implements a wrapper class around <see cref="System.Windows.Forms.FolderBrowserDialog"/> implementing the <see cref="IFolderBrowserDialog"/> interface.
    /// </summary>
    public class FolderBrowserDialogWrapper : IFolderBrowserDialog, IDisposable
    {
        private readonly FolderBrowserDialog folderBrowserDialog;

        private bool disposedValue;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FolderBrowserDialogWrapper" /> class.
        /// </summary>
        public FolderBrowserDialogWrapper()
        {
            // The dialog is created once and reused for every ShowDialog call, so values set on it
            // carry over between calls until Reset.
            folderBrowserDialog = new FolderBrowserDialog();
        }

        /// <summary>
        ///     Gets or sets the selected path.
        /// </summary>
        /// <value>
        ///     The selected path.
        /// </value>
        public string SelectedPath
        {
            get => folderBrowserDialog.SelectedPath;
            set => folderBrowserDialog.SelectedPath = value;
        }

        /// <summary>
        ///     Gets or sets the descriptional text that is displayed above the tree view control in the dialog
        ///     box.
        /// </summary>
        /// <value>
        ///     The descriptional text to be displayed in the dialog box. The default is an empty string ("").
        /// </value>
        public string Description
        {
            get => folderBrowserDialog.Description;
            set => folderBrowserDialog.Description = value;
        }

        /// <summary>
        ///     Resets the properties to their default values.
        /// </summary>
        public void Reset()
        {
            // Restores the dialog's defaults, which clears any SelectedPath and Description set
            // earlier.
            folderBrowserDialog.Reset();
        }

        /// <summary>
        ///     Shows the dialog.
        /// </summary>
        /// <returns>
        ///     <see cref="DialogResult.OK"/> if the user clicked OK in the dialog box, <see cref="DialogResult.Cancel"/> otherwise.
        /// </returns>
        public DialogResult ShowDialog()
        {
            // Blocks until the user closes the dialog and passes its result through unchanged.
            return folderBrowserDialog.ShowDialog();
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the dialog is disposed at most once.
            if (disposedValue) return;
            if (disposing)
            {
                // Only the explicit dispose path releases the dialog; a call with false just marks
                // this wrapper disposed.
                folderBrowserDialog?.Dispose();
            }

            disposedValue = true;
        }

        /// <summary>
        ///     Führt anwendungsspezifische Aufgaben im Zusammenhang mit dem Freigeben, Zurückgeben oder Zurücksetzen von nicht verwalteten Ressourcen aus.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed after an explicit dispose, including for derived types
            // that add a finalizer.
            GC.SuppressFinalize(this);
        }
    }
}
