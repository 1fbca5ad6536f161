using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using Microsoft.Win32;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Controls {
    /// <summary>
    /// Wrapper class to allow dependency inversion 
    /// </summary>
    public class SaveFileDialogWrapper : ISaveFileDialog {
        /// <summary>
        /// One dialog instance is reused, so the title, filter, file name and prompt setting
        /// persist between ShowDialog calls until Reset is called.
        /// </summary>
        private readonly SaveFileDialog saveFileDialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileDialogWrapper" /> class.
        /// </summary>
        /// <returns>
        /// A new instance of the <see cref="SaveFileDialogWrapper" /> class.
        /// </returns>
        public SaveFileDialogWrapper() {
            saveFileDialog = new SaveFileDialog();
        }

        /// <summary>
        /// Gets or sets a string containing the file name selected in the file dialog box
        /// </summary>
        public string FileName {
            get { return saveFileDialog.FileName; }
            set { saveFileDialog.FileName = value; }
        }

        /// <summary>
        /// Gets or sets a string containing the file filters that determines what 
        /// types of files are displayed
        /// </summary>
        public string Filter {
            get { return saveFileDialog.Filter; }
            set { saveFileDialog.Filter = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box prompts the user 
        /// for permission to create a file if user specifies a file that does not exist
        /// </summary>
        public bool OverwritePrompt {
            // When true, the dialog asks for confirmation if the chosen file already exists.
            get { return saveFileDialog.OverwritePrompt; }
            set { saveFileDialog.OverwritePrompt = value; }
        }

        /// <summary>
        /// Gets or sets the dialog box title
        /// </summary>
        public string Title
        {
            get { return saveFileDialog.Title; }
            set { saveFileDialog.Title = value; }
        }

        /// <summary>
        /// Resets all properties to their default values
        /// </summary>
        public void Reset() {
            // Restores the dialog defaults for Title, Filter, FileName and OverwritePrompt. Set
            // them again before showing the dialog.
            saveFileDialog.Reset();
        }

        /// <summary>
        /// Opens the save file dialog box
        /// </summary>
        /// <returns>
        /// The value of the DialogResult enumeration, indicating whether the user clicked
        /// Open (true) or Cancel (false).
        /// </returns>
        public bool? ShowDialog() {
            // Blocks until the dialog closes. Only a result of true means FileName holds a path
            // the user confirmed.
            return saveFileDialog.ShowDialog();
        }
    }
}
