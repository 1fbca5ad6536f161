/*
 * Lets the user choose a folder as the export target and stores it in the filter's ExportFilePath.
 * Browsing and typing both write the filter first and then call UpdateUi, which copies the filter
 * back into the text box. IsPageValid requires a selected controller and a folder that exists.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    public partial class MpExportProjectOptionsPage : VerifiableUserControl
    {
        private readonly MpProjectExportFilter filter;

        public MpExportProjectOptionsPage(MpProjectExportFilter filter)
        {
            this.filter = filter;

            this.InitializeComponent();
            this.UpdateUi();
        }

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

            return Directory.Exists(this.filter.ExportFilePath);
        }

        private void BrowsebuttonClick(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.filter.ExportFilePath = this.folderBrowserDialog.SelectedPath;
            }

            // Runs even when the dialog is cancelled, so the box again shows the filter's value.
            this.UpdateUi();
        }

        private void DirectorynametextboxTextChanged(object sender, EventArgs e)
        {
            this.filter.ExportFilePath = this.directorynametextbox.Text;
            this.UpdateUi();
        }

        /// <summary>
        /// Refreshes the box when its visibility changes, so a path set elsewhere in the filter is
        /// shown.
        /// </summary>
        private void DirectorynametextboxVisibleChanged(object sender, EventArgs e)
        {
            this.UpdateUi();
        }

        private void UpdateUi()
        {
            this.directorynametextbox.Text = this.filter.ExportFilePath;
        }
    }
}
