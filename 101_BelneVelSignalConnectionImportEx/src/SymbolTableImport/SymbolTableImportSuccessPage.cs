/*
 * Shows a fixed confirmation page with a title and a hint after the import. The import filter
 * creates it in Finish and exposes it as its current page. Its texts and layout come from the
 * resources for this type.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.SymbolTableImport {
    [ToolboxItem(false)]
    public class SymbolTableImportSuccessPage : UserControl {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label hint1;
        private System.Windows.Forms.Label title;
        #endregion
        #region Constructors

        /// <summary>
        /// Builds only the two labels and has no link to the filter.
        /// </summary>
        public SymbolTableImportSuccessPage() {
            this.InitializeComponent();
        }
        #endregion
        #region Methods

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes the designer container, when present, before the base control.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion // Dispose

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolTableImportSuccessPage));
            this.hint1 = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // hint1
            // 
            this.hint1.AccessibleDescription = null;
            this.hint1.AccessibleName = null;
            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Font = null;
            this.hint1.Name = "hint1";
            // 
            // title
            // 
            this.title.AccessibleDescription = null;
            this.title.AccessibleName = null;
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // SymbolTableImportSuccessPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = null;
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.Font = null;
            this.Name = "SymbolTableImportSuccessPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Windows Forms Designer generated code
        #endregion // Methods
    }
}
