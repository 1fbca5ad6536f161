namespace BelneVel.CatalogEditor.Gui
{
    partial class EditorControlBase
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorControlBase));
			this.label3 = new System.Windows.Forms.Label();
			this.controlEditDisplayName1 = new BelneVel.CatalogEditor.Gui.ControlEditDisplayName();
			this.controlEditFrame1 = new BelneVel.CatalogEditor.Gui.ControlEditFrame();
			this.SuspendLayout();
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// controlEditDisplayName1
			// 
			resources.ApplyResources(this.controlEditDisplayName1, "controlEditDisplayName1");
			this.controlEditDisplayName1.Name = "controlEditDisplayName1";
			this.controlEditDisplayName1.Text2 = "";
			this.controlEditDisplayName1.TextChanged2 += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// controlEditFrame1
			// 
			resources.ApplyResources(this.controlEditFrame1, "controlEditFrame1");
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
			// EditorControlBase
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.controlEditDisplayName1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.controlEditFrame1);
			this.Name = "EditorControlBase";
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

		private ControlEditFrame controlEditFrame1;
		private System.Windows.Forms.Label label3;
		private ControlEditDisplayName controlEditDisplayName1;
    }
}
