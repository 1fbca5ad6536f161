// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    /// <summary>Folder selection dialog; shows the framework's folder dialog.</summary>
    public class FolderBrowser
    {
        public string DirectoryPath { get; set; }

        public FolderBrowserStyles Style { get; set; }

        public DialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = this.DirectoryPath ?? string.Empty, ShowNewFolderButton = (this.Style & FolderBrowserStyles.NewDialogStyle) != 0 })
            {
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    this.DirectoryPath = dialog.SelectedPath;
                }

                return result;
            }
        }
    }
}
