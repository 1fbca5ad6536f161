using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using Microsoft.Win32;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Controls {
    /// <summary>
    /// Wrapper class to allow dependency inversion 
    /// </summary>
    public class OpenFileDialogWrapper : IOpenFileDialog {
        /// <summary>
        /// One dialog instance is created and reused, so the filter, directory and file names stay
        /// set between ShowDialog calls until Reset is called.
        /// </summary>
        private OpenFileDialog fileDialog;

        public OpenFileDialogWrapper() {
            fileDialog = new OpenFileDialog();
        }

        /// <summary>
        /// Gets or sets a string containing the file name selected in the file dialog box
        /// </summary>
        public string Filename {
            get { return fileDialog.FileName; }
            set { fileDialog.FileName = value; }
        }

        /// <summary>
        /// Gets an array of filenames for all selected files
        /// </summary>
        /// <returns>An array of filenames for all selected files</returns>
        public string[] FileNames {
            get { return fileDialog.FileNames; }
        }

        /// <summary>
        /// Gets or sets the initial directory displayed by the file dialog box.
        /// </summary>
        public string InitialDirectory {
            get { return fileDialog.InitialDirectory; }
            set { fileDialog.InitialDirectory = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box allows multiple files 
        /// to be selected.
        /// </summary>
        public bool MultiSelect {
            get { return fileDialog.Multiselect; }
            set { fileDialog.Multiselect = value; }
        }

        /// <summary>
        /// Gets or sets a string containing the file filters that determines what 
        /// types of files are displayed
        /// </summary>
        public string Filter {
            get { return fileDialog.Filter; }
            set { fileDialog.Filter = value; }
        }
        
        /// <summary>
        /// Opens the open file dialog box
        /// </summary>
        /// <returns>
        /// The value of the DialogResult enumeration, indicating whether the user clicked
        /// Open (true) or Cancel (false).
        /// </returns>
        public bool? ShowDialog() {
            // Blocks until the dialog closes. The result is the nullable value of the WPF dialog,
            // so callers should compare it with true before reading Filename or FileNames.
            return fileDialog.ShowDialog();
        }

        /// <summary>
        /// Resets all properties to their default values
        /// </summary>
        public void Reset() {
            // Restores the dialog defaults, clearing Filter, InitialDirectory and the selected
            // names. Set them again before the next ShowDialog.
            fileDialog.Reset();
        }
    }
}
