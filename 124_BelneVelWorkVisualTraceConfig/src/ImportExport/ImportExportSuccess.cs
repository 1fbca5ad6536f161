/*
 * Final wizard page that reports the result of a finished import or export. The filter creates it
 * at the end of Finish, after the copy step returns, and its constructor reads the filter's Import
 * flag and the number of selected files. When the filter has no resources, the designer defaults
 * stay: the "Import successfull" caption and an empty text.
 */
using System.Windows.Forms;

namespace BelneVel.WorkVisual.Trace.Config.ImportExport
{
	/// <summary>
	/// Success page of import-export dialog
	/// </summary>
    public class ImportExportSuccess : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label lblSuccessText;
        private Label lblCaption;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="filter">import export dialog</param>
		public ImportExportSuccess(TraceConfigImportExportFilter filter)
        {
            InitializeComponent();

            // Without resources both labels keep their designer values, even after an export.
            if (filter.Resources != null)
            {
                // Change export captions if user wants to export Trace configurations
                if (filter.Import)
                {
                    lblCaption.Text = filter.Resources.Strings["ImportSuccessCaption"];
                }
                else
                {
                    lblCaption.Text = filter.Resources.Strings["ExportSuccessCaption"];
                }
                string successText = filter.Import ? filter.Resources.Strings["ImportSuccessText"] : filter.Resources.Strings["ExportSuccessText"];
                // The resource text is a format string whose {0} gets the file count, e.g. three
                // selected files give 3.
                this.lblSuccessText.Text = string.Format(successText, filter.TraceConfigNames.Count);
            }
        }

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
            this.lblSuccessText = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSuccessText
            // 
            this.lblSuccessText.AutoSize = true;
            this.lblSuccessText.Location = new System.Drawing.Point(13, 46);
            this.lblSuccessText.Name = "lblSuccessText";
            this.lblSuccessText.Size = new System.Drawing.Size(0, 13);
            this.lblSuccessText.TabIndex = 3;
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblCaption.Location = new System.Drawing.Point(3, 10);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(155, 20);
            this.lblCaption.TabIndex = 2;
            this.lblCaption.Text = "Import successfull";
            // 
            // ImportExportSuccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblSuccessText);
            this.Controls.Add(this.lblCaption);
            this.Name = "ImportExportSuccess";
            this.Size = new System.Drawing.Size(421, 285);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
