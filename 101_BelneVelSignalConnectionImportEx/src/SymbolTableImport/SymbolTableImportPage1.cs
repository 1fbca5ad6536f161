/*
 * The first page of the symbol table import. It offers a neutral-culture language list, a file
 * name box with a browse button and a "delete existing entries" box. The controls start from the
 * filter's current values, and each later change is written straight back into the filter.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SymbolTableImport
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// First import page. It writes the language, file name and the delete option straight into
    /// the filter, whose setters raise StateChanged so the wizard buttons refresh.
    /// </summary>
    [ToolboxItem(false)]
    public class SymbolTableImportPage1 : UserControl
    {
        private readonly SymbolTableImportFilter filter;
        private readonly ComboBox languageComboBox;
        private readonly TextBox filenametextbox;
        private readonly CheckBox deleteExistingCheckBox;

        internal SymbolTableImportPage1(SymbolTableImportFilter filter)
        {
            this.filter = filter;
            this.languageComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            this.filenametextbox = new TextBox { Dock = DockStyle.Top };
            var browsebutton = new Button { Dock = DockStyle.Top, Text = "..." };
            this.deleteExistingCheckBox = new CheckBox { Dock = DockStyle.Top, Text = "Delete existing entries" };
            // With DockStyle.Top the control added last sits highest, so adding in reverse shows
            // language, file name, browse button and check box from top to bottom.
            this.Controls.Add(this.deleteExistingCheckBox);
            this.Controls.Add(browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Controls.Add(this.languageComboBox);

            // Only neutral cultures are listed, as on the export page; the invariant culture is left out.
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                if (!culture.Equals(CultureInfo.InvariantCulture))
                {
                    this.languageComboBox.Items.Add(culture);
                }
            }

            // When the filter's language is null or not a listed neutral culture, the combo box
            // shows no selection.
            this.languageComboBox.SelectedItem = this.filter.Language;
            this.filenametextbox.Text = this.filter.FileName;
            this.deleteExistingCheckBox.Checked = this.filter.DeleteExistingEntries;
            // The handlers are attached only after the initial values are set, so loading those
            // values does not write them back into the filter.
            this.languageComboBox.SelectedValueChanged += (s, e) => this.filter.Language = (CultureInfo)this.languageComboBox.SelectedItem;
            this.filenametextbox.TextChanged += (s, e) => this.filter.FileName = this.filenametextbox.Text;
            this.deleteExistingCheckBox.CheckedChanged += (s, e) => this.filter.DeleteExistingEntries = this.deleteExistingCheckBox.Checked;
            browsebutton.Click += this.BrowseButtonClick;
        }

        private void BrowseButtonClick(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting the text raises TextChanged, which passes the chosen path to the
                    // filter; after Cancel the old name stays.
                    this.filenametextbox.Text = dialog.FileName;
                }
            }
        }
    }
}
