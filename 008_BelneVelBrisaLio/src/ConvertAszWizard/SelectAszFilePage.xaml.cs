/*
 * Lets the user pick a source file in an open-file dialog and writes the chosen path into the view
 * model held in DataContext, whose setter validates it.
 */
using Microsoft.Win32;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.BrisaLio.ConvertAszWizard
{
    /// <summary>
    /// diese Klasse ist die Auswahlseite für den ASZ-Dateiimport bei deer man eine asz Datei auswählen muss
    /// </summary>
    public partial class SelectAszFilePage : UserControl
    {
        private OpenFileDialog openFileDialog;

        /// <summary>
        /// The dialog is created on first use and reused on later clicks.
        /// </summary>
        private OpenFileDialog OpenDialog
        {
            get
            {
                if (openFileDialog == null)
                {
                    openFileDialog = new OpenFileDialog();
                    openFileDialog.Filter = Properties.Resources.OpenAszFileDialogFilter;
                }
                return openFileDialog;
            }
        }

        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        public SelectAszFilePage()
        {
            InitializeComponent();
        }

        private void BrowseButtonClick(object sender, RoutedEventArgs e)
        {
            var result = OpenDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true updates the view
            // model. A path the setter rejects throws out of this handler.
            if (result == true)
            {
                ((ConvertAszViewModel)DataContext).SourceFileName = OpenDialog.FileName;
            }
        }
    }
}
