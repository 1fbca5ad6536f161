/*
 * Start page of the wizard that lists the wizard's filter providers through a binding source. Each
 * change of the current provider, including the one raised when the data source is first assigned,
 * calls SetImportExportFilter, and a double-click calls NextPage. Icon and Text expose the picture
 * box and label the wizard uses for precondition warnings.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BelneVel.ImportExportWizard.Wizard
{
    [ToolboxItem(false)]
    public partial class StartPage : UserControl
    {
        private readonly ImportExportWizard importWizard;

        /// <summary>
        /// Create a new StartPage.
        /// </summary>
        /// <remarks>
        /// This constructor is just here to provide a parameterless constructor as it is needed by the designer.
        /// </remarks>
        public StartPage()
        {
            InitializeComponent();
        }

        public StartPage(ImportExportWizard wizard)
        {
            InitializeComponent();
            // importWizard is assigned before DataSource because setting DataSource raises
            // OnSelectedFilterChanged, which calls into the wizard.
            importWizard = wizard;
            filtersBindingSource.DataSource = wizard.Providers;
            listBox1.DisplayMember = "DisplayName";
        }

        internal Image Icon
        {
            get { return this.pictureBox1.Image; }
            set { this.pictureBox1.Image = value; }
        }

        public override string Text
        {
            get { return this.label1.Text; }
            set { this.label1.Text = value; }
        }

        private void OnSelectedFilterChanged(object sender, EventArgs e)
        {
            importWizard.SetImportExportFilter(filtersBindingSource.Current as ImportExportFilterProvider);
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            importWizard.NextPage();
        }
    }
}
