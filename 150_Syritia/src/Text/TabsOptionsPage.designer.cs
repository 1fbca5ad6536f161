namespace Syritia.Text {
    partial class TabsOptionsPage {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabsOptionsPage));
            this.indentingGroupBox = new System.Windows.Forms.GroupBox();
            this.blockIndentingRadioButton = new System.Windows.Forms.RadioButton();
            this.smartIndentingRadioButton = new System.Windows.Forms.RadioButton();
            this.noneIndentingRadioButton = new System.Windows.Forms.RadioButton();
            this.tabGroupBox = new System.Windows.Forms.GroupBox();
            this.tabSizeTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.indentingGroupBox.SuspendLayout();
            this.tabGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // indentingGroupBox
            //
            resources.ApplyResources(this.indentingGroupBox, "indentingGroupBox");
            this.indentingGroupBox.Controls.Add(this.blockIndentingRadioButton);
            this.indentingGroupBox.Controls.Add(this.smartIndentingRadioButton);
            this.indentingGroupBox.Controls.Add(this.noneIndentingRadioButton);
            this.indentingGroupBox.Name = "indentingGroupBox";
            this.indentingGroupBox.TabStop = false;
            //
            // blockIndentingRadioButton
            //
            resources.ApplyResources(this.blockIndentingRadioButton, "blockIndentingRadioButton");
            this.blockIndentingRadioButton.Name = "blockIndentingRadioButton";
            this.blockIndentingRadioButton.TabStop = true;
            this.blockIndentingRadioButton.UseVisualStyleBackColor = true;
            //
            // smartIndentingRadioButton
            //
            resources.ApplyResources(this.smartIndentingRadioButton, "smartIndentingRadioButton");
            this.smartIndentingRadioButton.Name = "smartIndentingRadioButton";
            this.smartIndentingRadioButton.TabStop = true;
            this.smartIndentingRadioButton.UseVisualStyleBackColor = true;
            //
            // noneIndentingRadioButton
            //
            resources.ApplyResources(this.noneIndentingRadioButton, "noneIndentingRadioButton");
            this.noneIndentingRadioButton.Checked = true;
            this.noneIndentingRadioButton.Name = "noneIndentingRadioButton";
            this.noneIndentingRadioButton.TabStop = true;
            this.noneIndentingRadioButton.UseVisualStyleBackColor = true;
            //
            // tabGroupBox
            //
            resources.ApplyResources(this.tabGroupBox, "tabGroupBox");
            this.tabGroupBox.Controls.Add(this.tabSizeTextBox);
            this.tabGroupBox.Controls.Add(this.label1);
            this.tabGroupBox.Name = "tabGroupBox";
            this.tabGroupBox.TabStop = false;
            //
            // tabSizeTextBox
            //
            resources.ApplyResources(this.tabSizeTextBox, "tabSizeTextBox");
            this.tabSizeTextBox.Name = "tabSizeTextBox";
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabGroupBox);
            this.Controls.Add(this.indentingGroupBox);
            this.Name = "TabsOptionsPage";
            this.indentingGroupBox.ResumeLayout(false);
            this.indentingGroupBox.PerformLayout();
            this.tabGroupBox.ResumeLayout(false);
            this.tabGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        
        private System.Windows.Forms.GroupBox indentingGroupBox;
        private System.Windows.Forms.RadioButton blockIndentingRadioButton;
        private System.Windows.Forms.RadioButton smartIndentingRadioButton;
        private System.Windows.Forms.RadioButton noneIndentingRadioButton;
        private System.Windows.Forms.GroupBox tabGroupBox;
        private System.Windows.Forms.TextBox tabSizeTextBox;
        private System.Windows.Forms.Label label1;
    }
}
