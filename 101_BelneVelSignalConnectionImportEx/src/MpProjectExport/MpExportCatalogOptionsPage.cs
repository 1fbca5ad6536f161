/*
 * Lets the user pick a catalog file path and an option name for the export, and keeps both in the
 * shared MpProjectExportFilter. While the user edits, each TextChanged handler first recomputes
 * the warning from the text boxes and then copies its box into the filter. UpdateUi goes the other
 * way and fills the boxes from the filter. IsPageValid combines the filter's fields, the current
 * warning and file-system checks on the chosen path.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    using BelneVel.SignalConnection.Common;
    using Resources = BelneVel.SignalConnection.ImportExportWizards.Properties.Resources;

    /// <summary>
    /// Page of the mp export wizard. Shows the option name field.
    /// </summary>
    public partial class MpExportCatalogOptionsPage : VerifiableUserControl
    {
        private readonly MpProjectExportFilter filter;

        /// <summary>
        /// Holds the result of the last GetWarning call and starts as no warning. IsPageValid reads
        /// it, so it is current only after UpdateWarning has run for the latest text.
        /// </summary>
        private WarningNotification warning;

        /// <summary>
        /// Initializes a new instance of the <see cref="MpExportCatalogOptionsPage"/> class.
        /// </summary>
        /// <param name="filter">The filter of the export wizard.</param>
        public MpExportCatalogOptionsPage(MpProjectExportFilter filter)
        {
            this.filter = filter;
            this.warning = WarningNotification.CreateNoWarning();

            this.InitializeComponent();

            // InitializeComponent has already wired the handlers, so filling the boxes here raises
            // TextChanged when the text changes. That stores the values back into the filter and
            // computes the first warning.
            this.UpdateUi();
        }

        /// <summary>
        /// Check if the page is valid.
        /// </summary>
        /// <returns>True if the page is valid.</returns>
        public override bool IsPageValid()
        {
            if (null == this.filter)
            {
                return false;
            }

            if (null == this.filter.SelectedDeviceController)
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.filter.ExportFilePath))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.filter.OptionsName))
            {
                return false;
            }

            // A blocking warning makes the page invalid: GetWarning builds the cannot-open warning
            // with false as its last argument and the replace warning with true.
            if (!this.warning.ShowFinish)
            {
                return false;
            }

            if (string.IsNullOrEmpty(Path.GetFileName(this.filter.ExportFilePath)))
            {
                return false;
            }

            if (string.IsNullOrEmpty(Path.GetExtension(this.filter.ExportFilePath)))
            {
                return false;
            }

            // Example: "C:\out\cat.afc" gives the folder "C:\out". A bare "cat.afc" gives an empty
            // folder and an empty root, so Directory.Exists("") returns false.
            string folderName;
            // The path helpers can throw on malformed or overlong paths; both cases count as an
            // invalid page instead of escaping to the caller.
            try
            {
                folderName = Path.GetDirectoryName(this.filter.ExportFilePath);
                if (string.IsNullOrEmpty(folderName))
                {
                    folderName = Path.GetPathRoot(this.filter.ExportFilePath);
                }
            }
            catch (PathTooLongException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }

            return Directory.Exists(folderName);
        }

        private void BrowsebuttonClick(object sender, EventArgs e)
        {
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The dialog does not ask before overwriting. The path goes through the text box,
                // so its TextChanged handler updates both the warning and the filter.
                this.directorynametextbox.Text = this.saveFileDialog.FileName;
            }
        }

        private void DirectorynametextboxTextChanged(object sender, EventArgs e)
        {
            this.UpdateWarning();

            this.filter.ExportFilePath = this.directorynametextbox.Text;
        }

        private WarningNotification GetWarning()
        {
            string fileName = this.directorynametextbox.Text;
            string optionName = this.optionName.Text;
            // A file that does not exist yet is treated as a new catalog and needs no warning.
            if (!File.Exists(fileName))
            {
                return WarningNotification.CreateNoWarning();
            }

            // An existing file is checked through the IMpMediator service from the filter's
            // factory: first whether it can be opened, then whether it already holds an option
            // with the typed name.
            var mediator = Helper.GetService<IMpMediator>(this.filter.Factory);
            if (!mediator.CanOpenCatalogFile(fileName))
            {
                return new WarningNotification(Resources.DialogError, Resources.warningMessage_CannotOpenCatalog, false);
            }

            if (mediator.CatalogFileContainsOption(fileName, optionName))
            {
                return new WarningNotification(Resources.DialogProblem, string.Format(Resources.warningMessage_CatalogWillBeReplaced, optionName), true);
            }
            return WarningNotification.CreateNoWarning();
        }
        private void MpExportCatalogOptionsPageVisibleChanged(object sender, EventArgs e)
        {
            // Reloads the boxes from the filter when the page is shown or hidden, so values
            // changed elsewhere appear.
            this.UpdateUi();
        }

        private void OptionNameTextChanged(object sender, EventArgs e)
        {
            this.UpdateWarning();
            this.filter.OptionsName = this.optionName.Text;
        }

        private void UpdateUi()
        {
            this.directorynametextbox.Text = this.filter.ExportFilePath;
            this.optionName.Text = this.filter.OptionsName;
        }

        private void UpdateWarning()
        {
            this.warning = this.GetWarning();

            // call always, since warning might change due changing option name / file path
            this.warningText.Text = this.warning.Text;
            this.warningPicture.Image = this.warning.WarningImage;
            this.warningPicture.Visible = this.warning.ShowWarning;
            this.warningText.Visible = this.warning.ShowWarning;
        }
    }
}
