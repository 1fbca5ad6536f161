/*
 * Lets the user choose import or export, a folder and a set of trace configuration files, and
 * writes each choice into the shared filter object (Import, ExportDirectory, TraceConfigNames,
 * Overwrite). After most changes it calls filter.FireStateChanged so the wizard can re-check its
 * buttons. Import mode lists the XML files from the browsed folder, which starts as the desktop.
 * Export mode lists the files in the trace configuration directory given to the constructor.
 * Selected list entries are turned into full paths by prefixing the folder that belongs to the
 * current mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.WorkVisual.Trace.Config.ImportExport
{
	/// <summary>
	/// 1st page of the import export dialog
	/// </summary>
    public class ImportExportPage1 : UserControl
    {
        #region private member

        /// <summary>
        /// Shared with the wizard; every handler below reads or writes its state, so the
        /// parameterless constructor alone leaves a page whose handlers have no filter to use.
        /// </summary>
        private readonly TraceConfigImportExportFilter filter;
		/// <summary>
		/// Folder listed and used as path prefix while export mode is selected.
		/// </summary>
		private readonly string traceConfigurationDirectory;

        private System.ComponentModel.IContainer components;
        private RadioButton rbImport;
        private RadioButton rbExport;
        private GroupBox gbFolder;
        private TextBox txtFolder;
        private Button btnBrowse;
        private CheckBox cbOverwrite;
        private ListBox lbTraces;
        private Label lblFiles;

        #endregion
        #region constructor
        
		/// <summary>
		/// Constructor
		/// </summary>
        public ImportExportPage1()
        {
            // The designer code checks rbImport before attaching rb_CheckedChanged, so no handler
            // runs during construction.
            InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="filter">creating import-export filter</param>
		/// <param name="traceConfigurationDirectory">Directory in which Trace configurations are distributed</param>
		public ImportExportPage1(TraceConfigImportExportFilter filter, string traceConfigurationDirectory)
			: this()
		{
			// Rejected early because the constructor body and every event handler dereference the
			// filter.
			if (filter == null)
			{
			    throw new ArgumentNullException("filter");
			}

		    this.filter = filter;
            this.traceConfigurationDirectory = traceConfigurationDirectory;

			// Init import/export state
			filter.Import = true;

			// Load resource if available
			if (filter.Resources != null)
			{
				// Init UI controls with resource strings
				rbImport.Text = filter.Resources.Strings["Import"];
				rbExport.Text = filter.Resources.Strings["Export"];
				cbOverwrite.Text = filter.Resources.Strings["Overwrite"];
				btnBrowse.Text = filter.Resources.Strings["Browse"];
				gbFolder.Text = filter.Resources.Strings["SourceFolder"];
				lblFiles.Text = filter.Resources.Strings["ImportFiles"];

				// Initialize with default desktop directory
				var defaultDirectory = Microsoft.VisualBasic.FileIO.SpecialDirectories.Desktop + "\\";
				// The desktop path keeps a trailing backslash, so the path prefix step in the
				// selection handler leaves it unchanged.
				txtFolder.Text = defaultDirectory;
				// ExportDirectory is only given a start value when resources exist; otherwise it
				// stays unset until the user browses.
				filter.ExportDirectory = txtFolder.Text;
			}

			// Runs even without resources, so the list starts with the desktop's trace files in
			// import mode.
			UpdateTraceFiles(Microsoft.VisualBasic.FileIO.SpecialDirectories.Desktop + "\\");
		}

	    #endregion

		#region control events
		/// <summary>
		/// click event of the browse button
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			var browser = new FolderBrowserDialog();
			if (browser.ShowDialog(this) == DialogResult.OK)
			{
				txtFolder.Text = browser.SelectedPath;

				// Stored without a trailing separator even in import mode; Finish appends one when
				// exporting.
				this.filter.ExportDirectory = browser.SelectedPath;

				// If we import update the shown files
				if (rbImport.Checked)
				{
					// Export mode needs no refresh here because its list comes from the fixed
					// configuration directory, not the browsed folder.
					UpdateTraceFiles(browser.SelectedPath);
				}
			}

			// Inform about state change
			filter.FireStateChanged();
		}

		#endregion

		#region private functions

		/// <summary>
		/// Updates Trace files of Trace configurations list
		/// </summary>
		/// <param name="folder">folder to find Trace configurations</param>
		private void UpdateTraceFiles(string folder)
		{
			// Stays empty when the folder does not exist, so the list box ends up cleared.
			List<String> traceConfigFiles = new List<String>();

			// Get all Trace config files
			if (Directory.Exists(folder))
			{
				// Only top-level files with the .xml extension are searched; subfolders are not.
				traceConfigFiles.AddRange(Directory.GetFiles(folder, "*.xml"));
			}

			// Clear and update Trace config list
			this.lbTraces.Items.Clear();
			foreach (string traceFile in traceConfigFiles)
			{
				// Check if file is valid Trace config file
				var reader = new StreamReader(traceFile);
				var content = reader.ReadToEnd();

				// A plain substring test, not an XML parse: a file passes if its text contains
				// both markers anywhere, e.g. "<TraceX>…</Trace>" is listed too.
				if (content.Contains("<Trace") && content.Contains("</Trace>"))
				{
					this.lbTraces.Items.Add(Path.GetFileName(traceFile));
				}

				reader.Close();
			}
		}

		#endregion

		#region control events

		/// <summary>
		/// Event called if check state of radiobuttons has changed
		/// </summary>
		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			// Wired to both radio buttons, so it can run more than once per switch; it branches
			// only on rbExport.Checked, so each run leaves the same state.
			if (this.rbExport.Checked)
			{
				if (filter.Resources != null)
				{
					gbFolder.Text = filter.Resources.Strings["DestinationFolder"];
					lblFiles.Text = filter.Resources.Strings["ExportFiles"];
				}
				// The list is refreshed before Import changes, and FireStateChanged comes last so
				// listeners see the final mode.
				this.UpdateTraceFiles(this.traceConfigurationDirectory);
				filter.Import = false;
				filter.FireStateChanged();
			}
			else
			{
				if (filter.Resources != null)
				{
					gbFolder.Text = filter.Resources.Strings["SourceFolder"];
					lblFiles.Text = filter.Resources.Strings["ImportFiles"];
				}
				// Re-lists the last browsed folder (or the desktop default) when switching back to
				// import.
				this.UpdateTraceFiles(this.txtFolder.Text);
				filter.Import = true;
				filter.FireStateChanged();
			}
		}

		/// <summary>
		/// Event called if selection state of Trace config list items has changed
		/// </summary>
		private void lbTracesSelexctedIndexChanged(object sender, EventArgs e)
		{
		    // Rebuilt from scratch on every selection change, so the list always mirrors the
		    // current selection.
		    filter.TraceConfigNames.Clear();

			string folder;
			if (this.rbExport.Checked)
			{
				folder = this.traceConfigurationDirectory;
			}
			else
			{
				folder = this.txtFolder.Text;
			}

			// Example: "C:\Data" becomes "C:\Data\", so item "a.xml" yields "C:\Data\a.xml".
			if (!folder.EndsWith("\\"))
			{
				folder += "\\";
			}

			// Add seelcted Trace config files
			foreach (string traceFile in lbTraces.SelectedItems)
			{
				// Full paths are needed because page validation checks File.Exists on each entry
				// and the copy step takes them as sources.
				filter.TraceConfigNames.Add(folder + traceFile);
			}

			// Publish state changings
			filter.FireStateChanged();
		}

		/// <summary>
		/// Event called if check state of Overwrite checkbox has changed
		/// </summary>
		private void cbOverwrite_CheckedChanged(object sender, EventArgs e)
		{
            // Raises no state change, since page validation does not read Overwrite; only Finish
            // uses it.
            filter.Overwrite = cbOverwrite.Checked;
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.rbImport = new System.Windows.Forms.RadioButton();
			this.rbExport = new System.Windows.Forms.RadioButton();
			this.gbFolder = new System.Windows.Forms.GroupBox();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.cbOverwrite = new System.Windows.Forms.CheckBox();
			this.lbTraces = new System.Windows.Forms.ListBox();
			this.lblFiles = new System.Windows.Forms.Label();
			this.gbFolder.SuspendLayout();
			this.SuspendLayout();
			// 
			// rbImport
			// 
			this.rbImport.AutoSize = true;
			this.rbImport.Checked = true;
			this.rbImport.Location = new System.Drawing.Point(13, 4);
			this.rbImport.Name = "rbImport";
			this.rbImport.Size = new System.Drawing.Size(54, 17);
			this.rbImport.TabIndex = 2;
			this.rbImport.TabStop = true;
			this.rbImport.Text = "Import";
			this.rbImport.UseVisualStyleBackColor = true;
			this.rbImport.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbExport
			// 
			this.rbExport.AutoSize = true;
			this.rbExport.Location = new System.Drawing.Point(123, 4);
			this.rbExport.Name = "rbExport";
			this.rbExport.Size = new System.Drawing.Size(55, 17);
			this.rbExport.TabIndex = 2;
			this.rbExport.Text = "Export";
			this.rbExport.UseVisualStyleBackColor = true;
			this.rbExport.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// gbFolder
			// 
			this.gbFolder.Controls.Add(this.txtFolder);
			this.gbFolder.Controls.Add(this.btnBrowse);
			this.gbFolder.Location = new System.Drawing.Point(7, 27);
			this.gbFolder.Name = "gbFolder";
			this.gbFolder.Size = new System.Drawing.Size(400, 58);
			this.gbFolder.TabIndex = 5;
			this.gbFolder.TabStop = false;
			this.gbFolder.Text = "Folder";
			// 
			// txtFolder
			// 
			this.txtFolder.Enabled = false;
			this.txtFolder.Location = new System.Drawing.Point(6, 17);
			this.txtFolder.Multiline = true;
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.ReadOnly = true;
			this.txtFolder.Size = new System.Drawing.Size(287, 35);
			this.txtFolder.TabIndex = 4;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(299, 17);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(95, 35);
			this.btnBrowse.TabIndex = 3;
			this.btnBrowse.Text = "browse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// cbOverwrite
			// 
			this.cbOverwrite.AutoSize = true;
			this.cbOverwrite.Location = new System.Drawing.Point(7, 265);
			this.cbOverwrite.Name = "cbOverwrite";
			this.cbOverwrite.Size = new System.Drawing.Size(130, 17);
			this.cbOverwrite.TabIndex = 8;
			this.cbOverwrite.Text = "Overwrite existing files";
			this.cbOverwrite.UseVisualStyleBackColor = true;
			this.cbOverwrite.CheckedChanged += new System.EventHandler(this.cbOverwrite_CheckedChanged);
			// 
			// lbTraces
			// 
			this.lbTraces.FormattingEnabled = true;
			this.lbTraces.Location = new System.Drawing.Point(7, 111);
			this.lbTraces.Name = "lbTraces";
			this.lbTraces.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.lbTraces.Size = new System.Drawing.Size(400, 147);
			this.lbTraces.TabIndex = 7;
			this.lbTraces.SelectedIndexChanged += new System.EventHandler(this.lbTracesSelexctedIndexChanged);
			// 
			// lblFiles
			// 
			this.lblFiles.AutoSize = true;
			this.lblFiles.Location = new System.Drawing.Point(10, 93);
			this.lblFiles.Name = "lblFiles";
			this.lblFiles.Size = new System.Drawing.Size(57, 13);
			this.lblFiles.TabIndex = 9;
			this.lblFiles.Text = "Import files";
			// 
			// ImportExportPage1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lblFiles);
			this.Controls.Add(this.cbOverwrite);
			this.Controls.Add(this.lbTraces);
			this.Controls.Add(this.gbFolder);
			this.Controls.Add(this.rbExport);
			this.Controls.Add(this.rbImport);
			this.Name = "ImportExportPage1";
			this.Size = new System.Drawing.Size(421, 285);
			this.gbFolder.ResumeLayout(false);
			this.gbFolder.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
