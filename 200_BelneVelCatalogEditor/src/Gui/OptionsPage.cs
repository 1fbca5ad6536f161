/*
 * Options page that edits the ECatPath setting of the shared Configuration. Initialize must run
 * before Apply, since it fetches the configuration from ElementEditorComponent and fills the text
 * box. Apply writes the box text back. The browse button only changes the box, so nothing is
 * stored until Apply runs.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Options editor page
    /// </summary>
    public partial class OptionsPage : UserControl, Syritia.UIFramework.ISyritiaOptionsPage
    {
        /// <summary>
        /// The configuration to edit
        /// </summary>
        private Configuration config;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionsPage"/> class.
        /// </summary>
        public OptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Apply values
        /// </summary>
        public void Apply()
        {
            // Reads Settings, changes the copy held in p, then assigns it back so the change
            // passes through the Configuration setter; config is null until Initialize has run.
            Settings p = config.Settings;
            p.ECatPath = textBox1.Text;
            config.Settings = p;
        }

        /// <summary>
        /// Implementation of ISyritiaOptionsPage
        /// </summary>
        public bool CanHelp()
        {
            return false;
        }

        /// <summary>
        /// Implementation of ISyritiaOptionsPage
        /// </summary>
        public void Help()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called to initialize the page
        /// </summary>
        public void Initialize()
        {
            // Loads from the configuration that Apply later writes to, so both refer to the same
            // object.
            config = ElementEditorComponent.Configuration;
            textBox1.Text = config.Settings.ECatPath;
        }

        /// <summary>
        /// Implementation of ISyritiaOptionsPage
        /// </summary>
        public void ShowError()
        {
            throw new NotImplementedException();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Preselects the typed folder only if it exists; otherwise the dialog keeps whatever
            // SelectedPath it had.
            if (System.IO.Directory.Exists(textBox1.Text))
            {
                folderBrowserDialog1.SelectedPath = textBox1.Text;
            }

            // Only OK copies the chosen folder into the box; the other listed results leave it
            // unchanged.
            DialogResult result = folderBrowserDialog1.ShowDialog();
            switch (result)
            {
                case DialogResult.OK:
                    textBox1.Text = folderBrowserDialog1.SelectedPath;
                    break;
                case DialogResult.None:
                    break;
                case DialogResult.Cancel:
                    break;
                case DialogResult.Abort:
                    break;
                case DialogResult.Retry:
                    break;
                case DialogResult.Ignore:
                    break;
                case DialogResult.Yes:
                    break;
                case DialogResult.No:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
