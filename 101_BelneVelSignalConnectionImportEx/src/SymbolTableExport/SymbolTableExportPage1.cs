/*
 * Provides the first wizard page, where the user picks a language and a target file for the
 * export. Each control change is written straight into the owning filter, and UpdateUI copies the
 * filter's values back into the controls.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SymbolTableExport
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class SymbolTableExportPage1 : UserControl
    {
	    private SymbolTableExportFilter filter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox languageComboBox;
        private System.Windows.Forms.Label languageLabel;
        private System.Windows.Forms.Label filenamelabel;
        private System.Windows.Forms.Label hint1;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Button browsebutton;
        private System.Windows.Forms.TextBox filenametextbox;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        /// <summary>
        /// Builds only the controls; the internal constructor also binds the page to a filter and
        /// fills the language list.
        /// </summary>
        public SymbolTableExportPage1()
        {
	        this.InitializeComponent();
        }

		internal SymbolTableExportPage1(SymbolTableExportFilter filter) : this() {
			this.filter = filter;
			// Lists every neutral culture except the invariant one, and the combo box sorts the
			// items.
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures)) {
				if (!culture.Equals(CultureInfo.InvariantCulture))
					this.languageComboBox.Items.Add(culture);
			}
			UpdateUI();
		}

		private void UpdateUI() {
			// Setting these controls raises their change handlers, which write the same values
			// back to the filter and fire its StateChanged.
			this.languageComboBox.SelectedItem = this.filter.Language;
			this.filenametextbox.Text = this.filter.FileName;
		}

		private void languageComboBox_SelectedValueChanged(object sender, EventArgs e) {
			this.filter.Language = (CultureInfo)this.languageComboBox.SelectedItem;
		}

		private void filenametextbox_TextChanged(object sender, EventArgs e) {
			this.filter.FileName = this.filenametextbox.Text;
		}

		private void browsebutton_Click(object sender, EventArgs e) {
			// A cancelled dialog leaves the file name as it was.
			if (this.saveFileDialog1.ShowDialog() == DialogResult.OK) {
				this.filter.FileName = this.saveFileDialog1.FileName;
			}

			// Runs in both cases, so the text box shows the filter's current file name.
			UpdateUI();
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolTableExportPage1));
            this.languageComboBox = new System.Windows.Forms.ComboBox();
            this.languageLabel = new System.Windows.Forms.Label();
            this.filenamelabel = new System.Windows.Forms.Label();
            this.hint1 = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.filenametextbox = new System.Windows.Forms.TextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // languageComboBox
            // 
            this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.languageComboBox, "languageComboBox");
            this.languageComboBox.Name = "languageComboBox";
            this.languageComboBox.Sorted = true;
            this.languageComboBox.SelectedValueChanged += new System.EventHandler(this.languageComboBox_SelectedValueChanged);
            // 
            // languageLabel
            // 
            resources.ApplyResources(this.languageLabel, "languageLabel");
            this.languageLabel.Name = "languageLabel";
            // 
            // filenamelabel
            // 
            resources.ApplyResources(this.filenamelabel, "filenamelabel");
            this.filenamelabel.Name = "filenamelabel";
            // 
            // hint1
            // 
            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Name = "hint1";
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // browsebutton
            // 
            resources.ApplyResources(this.browsebutton, "browsebutton");
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += new System.EventHandler(this.browsebutton_Click);
            // 
            // filenametextbox
            // 
            this.filenametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.filenametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.filenametextbox, "filenametextbox");
            this.filenametextbox.Name = "filenametextbox";
            this.filenametextbox.TextChanged += new System.EventHandler(this.filenametextbox_TextChanged);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "*.csv";
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // SymbolTableExportPage1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.languageComboBox);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.filenamelabel);
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Name = "SymbolTableExportPage1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Windows Forms Designer generated code
	}
}
