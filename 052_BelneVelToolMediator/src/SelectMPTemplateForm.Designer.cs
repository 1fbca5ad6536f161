namespace BelneVel.ToolMediator
{
    partial class SelectMPTemplateForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectMPTemplateForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.templateListView = new System.Windows.Forms.ListView();
            this.NameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // templateListView
            // 
            this.templateListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameColumnHeader});
            resources.ApplyResources(this.templateListView, "templateListView");
            this.templateListView.FullRowSelect = true;
            this.templateListView.GridLines = true;
            this.templateListView.HideSelection = false;
            this.templateListView.MultiSelect = false;
            this.templateListView.Name = "templateListView";
            this.templateListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.templateListView.UseCompatibleStateImageBehavior = false;
            this.templateListView.View = System.Windows.Forms.View.Details;
            this.templateListView.SelectedIndexChanged += new System.EventHandler(this.templateListView_SelectedIndexChanged);
            this.templateListView.DoubleClick += new System.EventHandler(this.templateListView_DoubleClick);
            // 
            // NameColumnHeader
            // 
            resources.ApplyResources(this.NameColumnHeader, "NameColumnHeader");
            // 
            // SelectMPTemplateForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.templateListView);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMPTemplateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ListView templateListView;
        private System.Windows.Forms.ColumnHeader NameColumnHeader;
    }
}
