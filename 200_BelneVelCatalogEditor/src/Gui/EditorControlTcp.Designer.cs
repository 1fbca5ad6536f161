namespace BelneVel.CatalogEditor.Gui
{
    partial class EditorControlTcp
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorControlTcp));
            this.label3 = new System.Windows.Forms.Label();
            this.controlEditDisplayName1 = new BelneVel.CatalogEditor.Gui.ControlEditDisplayName();
            this.controlEditFrame1 = new BelneVel.CatalogEditor.Gui.ControlEditFrame();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // controlEditDisplayName1
            // 
            this.controlEditDisplayName1.AccessibleDescription = null;
            this.controlEditDisplayName1.AccessibleName = null;
            resources.ApplyResources(this.controlEditDisplayName1, "controlEditDisplayName1");
            this.controlEditDisplayName1.BackgroundImage = null;
            this.controlEditDisplayName1.Font = null;
            this.controlEditDisplayName1.Name = "controlEditDisplayName1";
            this.controlEditDisplayName1.Text2 = "";
            this.controlEditDisplayName1.TextChanged2 += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // controlEditFrame1
            // 
            this.controlEditFrame1.AccessibleDescription = null;
            this.controlEditFrame1.AccessibleName = null;
            resources.ApplyResources(this.controlEditFrame1, "controlEditFrame1");
            this.controlEditFrame1.BackgroundImage = null;
            this.controlEditFrame1.Font = null;
            this.controlEditFrame1.Name = "controlEditFrame1";
            this.controlEditFrame1.TextA = "";
            this.controlEditFrame1.TextB = "";
            this.controlEditFrame1.TextC = "";
            this.controlEditFrame1.TextX = "";
            this.controlEditFrame1.TextY = "";
            this.controlEditFrame1.TextZ = "";
            this.controlEditFrame1.TextChangedZ += new System.EventHandler(this.controlEditFrame1_TextChangedZ);
            this.controlEditFrame1.TextChangedB += new System.EventHandler(this.controlEditFrame1_TextChangedB);
            this.controlEditFrame1.TextChangedY += new System.EventHandler(this.controlEditFrame1_TextChangedY);
            this.controlEditFrame1.TextChangedA += new System.EventHandler(this.controlEditFrame1_TextChangedA);
            this.controlEditFrame1.TextChangedC += new System.EventHandler(this.controlEditFrame1_TextChangedC);
            this.controlEditFrame1.TextChangedX += new System.EventHandler(this.controlEditFrame1_TextChangedX);
            // 
            // EditorControlTcp
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.controlEditDisplayName1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.controlEditFrame1);
            this.Font = null;
            this.Name = "EditorControlTcp";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ControlEditFrame controlEditFrame1;
        private System.Windows.Forms.Label label3;
        private ControlEditDisplayName controlEditDisplayName1;
    }
}
