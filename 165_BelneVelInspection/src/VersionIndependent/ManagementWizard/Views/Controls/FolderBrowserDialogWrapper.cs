using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using System.Windows.Forms;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Controls {
    /// <summary>
    /// Wrapper class to allow dependency inversion 
    /// </summary>
    public class FolderBrowserDialogWrapper : IFolderBrowserDialog {
        /// <summary>
        /// Held for the wrapper's lifetime, so SelectedPath and Description carry over between
        /// ShowDialog calls until Reset.
        /// </summary>
        private readonly FolderBrowserDialog folderBrowserDialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderBrowserDialogWrapper" /> class.
        /// </summary>
        /// <returns>
        /// A new instance of the <see cref="FolderBrowserDialogWrapper" /> class.
        /// </returns>
        public FolderBrowserDialogWrapper() {
            folderBrowserDialog = new FolderBrowserDialog();
        }

        /// <summary>
        /// Gets or sets the path selected by the user.
        /// </summary>
        public string SelectedPath {
            get { return folderBrowserDialog.SelectedPath; }
            set { folderBrowserDialog.SelectedPath = value; }
        }

        /// <summary>
        /// Gets or sets the descriptive text displayed above the tree view control in the dialog box.
        /// </summary>
        public string Description {
            get {
                return folderBrowserDialog.Description;
            }
            set {
                folderBrowserDialog.Description = value;
            }
        }

        /// <summary>
        /// Resets all properties to their default values
        /// </summary>
        public void Reset() {
            // Clears SelectedPath and Description back to the dialog defaults.
            folderBrowserDialog.Reset();
        }

        /// <summary>
        /// Runs a common dialog box with a default owner.
        /// </summary>
        /// <returns>
        /// <see cref="System.Windows.Forms.DialogResult.OK">DialogResult.OK</see> if the user clicks OK in the dialog box;
        /// otherwise, <see cref="System.Windows.Forms.DialogResult.Cancel">DialogResult.Cancel</see>. 
        /// </returns>
        public DialogResult ShowDialog() {
            // Unlike the file dialog wrappers, this returns the Windows Forms DialogResult and not
            // bool?. Callers compare it with DialogResult.OK before reading SelectedPath.
            return folderBrowserDialog.ShowDialog();
        }
    }
}
