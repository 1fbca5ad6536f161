namespace Syritia.Text {
    partial class GeneralOptionsPage {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralOptionsPage));
            this.wordWrapCheckBox = new System.Windows.Forms.CheckBox();
            this.lineNumbersCheckBox = new System.Windows.Forms.CheckBox();
            this.viewWhiteSpacesCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.markWrappedLineEndCheckBox = new System.Windows.Forms.CheckBox();
            this.markWrappedLineBeginningCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // wordWrapCheckBox
            // 
            resources.ApplyResources(this.wordWrapCheckBox, "wordWrapCheckBox");
            this.wordWrapCheckBox.Name = "wordWrapCheckBox";
            this.wordWrapCheckBox.UseVisualStyleBackColor = true;
            this.wordWrapCheckBox.CheckedChanged += new System.EventHandler(this.wordWrapCheckBox_CheckedChanged);
            // 
            // lineNumbersCheckBox
            // 
            resources.ApplyResources(this.lineNumbersCheckBox, "lineNumbersCheckBox");
            this.lineNumbersCheckBox.Name = "lineNumbersCheckBox";
            this.lineNumbersCheckBox.UseVisualStyleBackColor = true;
            // 
            // viewWhiteSpacesCheckBox
            // 
            resources.ApplyResources(this.viewWhiteSpacesCheckBox, "viewWhiteSpacesCheckBox");
            this.viewWhiteSpacesCheckBox.Name = "viewWhiteSpacesCheckBox";
            this.viewWhiteSpacesCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Name = "label4";
            // 
            // markWrappedLineEndCheckBox
            // 
            resources.ApplyResources(this.markWrappedLineEndCheckBox, "markWrappedLineEndCheckBox");
            this.markWrappedLineEndCheckBox.Name = "markWrappedLineEndCheckBox";
            this.markWrappedLineEndCheckBox.UseVisualStyleBackColor = true;
            // 
            // markWrappedLineBeginningCheckBox
            // 
            resources.ApplyResources(this.markWrappedLineBeginningCheckBox, "markWrappedLineBeginningCheckBox");
            this.markWrappedLineBeginningCheckBox.Name = "markWrappedLineBeginningCheckBox";
            this.markWrappedLineBeginningCheckBox.UseVisualStyleBackColor = true;
            // 
            // GeneralOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.markWrappedLineBeginningCheckBox);
            this.Controls.Add(this.markWrappedLineEndCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.viewWhiteSpacesCheckBox);
            this.Controls.Add(this.lineNumbersCheckBox);
            this.Controls.Add(this.wordWrapCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Name = "GeneralOptionsPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox wordWrapCheckBox;
        private System.Windows.Forms.CheckBox lineNumbersCheckBox;
        private System.Windows.Forms.CheckBox viewWhiteSpacesCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox markWrappedLineEndCheckBox;
        private System.Windows.Forms.CheckBox markWrappedLineBeginningCheckBox;
    }
}
