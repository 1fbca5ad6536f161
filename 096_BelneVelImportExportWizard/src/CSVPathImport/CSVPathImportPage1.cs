/*
 * Holds the first wizard page, where the user picks the CSV file, the value separators and the
 * decimal separator. Every edit is written straight into the filter, and UpdateUI copies the
 * filter's values back into the controls.
 */
namespace BelneVel.ImportExportWizard.CSVPathImport
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Globalization;

    /// <summary>
    /// Contains GUI for selecting file to import CVS file.
    /// </summary>
    [global::System.ComponentModel.ToolboxItem(false)]
    public partial class CSVPathImportPage1 : UserControl
    {
        private CSVPathImportFilter filter;

        public CSVPathImportPage1()
        {
            this.InitializeComponent();
        }
        public CSVPathImportPage1(CSVPathImportFilter filter)
        {
            this.InitializeComponent();
            this.filter = filter;
            this.UpdateUI();
        }
       
        /// <summary>
        /// The number format is compared by reference with the en-US format; any other value,
        /// including the initial null, checks the comma option. Its CheckedChanged handler then
        /// sets the de-DE format.
        /// </summary>
        public void UpdateUI() { 
            filenametextbox.Text = filter.FileName;
            seperatorsignsbox.Text = filter.ValueSeperators;
            if (filter.ParseFormat == CultureInfo.GetCultureInfo("en-US").NumberFormat)
            {
                pointoption.Checked = true;
            }
            else { commaoption.Checked = true; }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if(openFileDialog1.ShowDialog()==DialogResult.OK)
            {
                filter.FileName = openFileDialog1.FileName;
            }
            // Called even when the dialog is cancelled, so the controls show the filter's current
            // file name.
            this.UpdateUI();
        }

        private void filenametextbox_TextChanged(object sender, EventArgs e)
        {
            filter.FileName = filenametextbox.Text;
            this.UpdateUI();
        }

        private void seperatorsignsbox_TextChanged(object sender, EventArgs e)
        {
            filter.ValueSeperators = seperatorsignsbox.Text;
            this.UpdateUI();
        }

        /// <summary>
        /// Both radio buttons share this handler, and it reads only commaoption, so whichever
        /// button raised the event, the format set matches the checked button.
        /// </summary>
        private void formatoption_CheckedChanged(object sender, EventArgs e)
        {
            if (commaoption.Checked)
            {
                filter.ParseFormat = CultureInfo.GetCultureInfo("de-DE").NumberFormat;
            }
            else
            { filter.ParseFormat = CultureInfo.GetCultureInfo("en-US").NumberFormat; }
        }
    }
}
