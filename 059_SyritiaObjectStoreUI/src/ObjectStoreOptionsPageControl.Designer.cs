namespace Syritia.ObjectStoreUI
{
    partial class ObjectStoreOptionsPageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectStoreOptionsPageControl));
            this.checkBoxUseProjectCatalog = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxUseProjectCatalog
            // 
            resources.ApplyResources(this.checkBoxUseProjectCatalog, "checkBoxUseProjectCatalog");
            this.checkBoxUseProjectCatalog.Name = "checkBoxUseProjectCatalog";
            this.checkBoxUseProjectCatalog.UseVisualStyleBackColor = true;
            // 
            // ObjectStoreOptionsPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxUseProjectCatalog);
            this.Name = "ObjectStoreOptionsPageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxUseProjectCatalog;
    }
}
