/*
 * User control for choosing the file or folder for an import or export, working on the
 * ImportExportFilterBase in its DataContext. On load it restores the last path chosen for the
 * filter's type. The browse button opens a file-open dialog for imports, a save dialog for exports
 * and a folder browser for bus configuration exports, and writes the choice back to the filter.
 * Import and export paths are kept in static fields shared by every instance for the life of the
 * process; folder choices are not kept.
 */
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.WorkVisualImpl;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using WpfMessageBox = System.Windows.MessageBox;
using WpfMessageBoxButton = System.Windows.MessageBoxButton;
using WpfMessageBoxImage = System.Windows.MessageBoxImage;
using WpfMessageBoxResult = System.Windows.MessageBoxResult;
using BelneVel.SafetyConfig.Resources;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public partial class ImportExportPage : System.Windows.Controls.UserControl
    {
        public ImportExportPage()
        {
            InitializeComponent();

            // Runs on every Loaded event, so each load overwrites the filter path with the
            // remembered one; a bus configuration export gets an empty string.
            Loaded += delegate { Filter.ConfigPath = LoadConfigPath(Filter.Type); };
        }

        #region Properties

        public ImportExportFilterBase Filter
        {
            get { return DataContext as ImportExportFilterBase; }
        }

        #endregion

        #region Methods

        private static string LoadConfigPath(FilterType type)
        {
            if (type == FilterType.Export)
                return lastExportPath;
            return type == FilterType.Import ? lastImportPath : string.Empty;
        }

        private void OnSelectFolderButtonClick(object sender, RoutedEventArgs e)
        {
            if (Filter.Type == FilterType.Import)
            {
                // Each filter entry is a description followed by its patterns, separated by bars:
                // all supported types (both extensions, joined by a semicolon), then the full file
                // type, then the partial one.
                var openFileDialog = new OpenFileDialog
                {
                    CheckFileExists = true,
                    DefaultExt = SafetyConfigConstants.SafetyConfigFiletypeSCG,
                    Multiselect = false,
                    Filter = SafetyConfigWorkVisual.AllSupportedTypesFilter + "|*" + SafetyConfigConstants.SafetyConfigFiletypeSCG + ";*" + 
                    SafetyConfigConstants.SafetyConfigFiletypeXML + "|" + SafetyConfigWorkVisual.SafetyConfigFilter + "|*" + SafetyConfigConstants.SafetyConfigFiletypeSCG +
                    "|" + SafetyConfigWorkVisual.SafetyConfigPartialFilter + "|*" + SafetyConfigConstants.SafetyConfigFiletypeXML
                };

                // The dialog is preselected with the filter's path only when the text box text
                // names an existing file.
                if (System.IO.File.Exists(ConfigPathTextBoxTB.Text))
                    openFileDialog.FileName = Filter.ConfigPath;

                // Cancelling leaves both the filter path and the remembered import path unchanged.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Filter.ConfigPath = openFileDialog.FileName;
                    lastImportPath = openFileDialog.FileName;
                }
            }
            else if (Filter.Type == FilterType.Export)
            {
                // CheckFileExists is off so a new file name can be entered, and AddExtension
                // appends the default extension when the user types none.
                var saveFileDialog = new SaveFileDialog
                {
                    CheckFileExists = false,
                    CheckPathExists = true,
                    DefaultExt = SafetyConfigConstants.SafetyConfigFiletypeSCG,
                    AddExtension = true,
                    Filter = 
                        SafetyConfigWorkVisual.SafetyConfigFilter + "|*" + SafetyConfigConstants.SafetyConfigFiletypeSCG + "|" +
                        SafetyConfigWorkVisual.SafetyConfigPartialFilter + "|*" + SafetyConfigConstants.SafetyConfigFiletypeXML,
                    FileName = Filter.ConfigPath
                };

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Filter.ConfigPath = saveFileDialog.FileName;
                    lastExportPath = saveFileDialog.FileName;
                }
            }
            else if(Filter.Type == FilterType.BusConfigExport)
            {
                // The chosen folder goes only to the filter; unlike file paths it is not
                // remembered for the next load.
                var folderSelection = new FolderBrowserDialog();
                if(folderSelection.ShowDialog() == DialogResult.OK)
                {
                    Filter.ConfigPath = folderSelection.SelectedPath;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Static, so the last paths are shared by all instances for the process's lifetime; both
        /// start empty.
        /// </summary>
        private static string lastExportPath = string.Empty;
        private static string lastImportPath = string.Empty;

        #endregion
    }
}
