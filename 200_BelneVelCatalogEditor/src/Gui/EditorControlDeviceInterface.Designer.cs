using System.ComponentModel;

namespace BelneVel.CatalogEditor.Gui
{
    partial class EditorControlDeviceInterface
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorControlDeviceInterface));
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPLC = new System.Windows.Forms.TextBox();
            this.richTextBoxSrc = new System.Windows.Forms.RichTextBox();
            this.textChangedTimerSrc = new System.Windows.Forms.Timer(this.components);
            this.controlEditDisplayName1 = new BelneVel.CatalogEditor.Gui.ControlEditDisplayName();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.textChangedTimerDat = new System.Windows.Forms.Timer(this.components);
            this.richTextBoxDat = new System.Windows.Forms.RichTextBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxPLC
            // 
            resources.ApplyResources(this.textBoxPLC, "textBoxPLC");
            this.textBoxPLC.Name = "textBoxPLC";
            this.textBoxPLC.TextChanged += new System.EventHandler(this.textBoxPLC_TextChanged);
            // 
            // richTextBoxSrc
            // 
            resources.ApplyResources(this.richTextBoxSrc, "richTextBoxSrc");
            this.richTextBoxSrc.Name = "richTextBoxSrc";
            this.richTextBoxSrc.LostFocus += new System.EventHandler(this.OnSrcLostFocus);
            // 
            // textChangedTimerSrc
            // 
            this.textChangedTimerSrc.Interval = 500;
            // 
            // controlEditDisplayName1
            // 
            resources.ApplyResources(this.controlEditDisplayName1, "controlEditDisplayName1");
            this.controlEditDisplayName1.Name = "controlEditDisplayName1";
            this.controlEditDisplayName1.Text2 = "";
            this.controlEditDisplayName1.TextChanged2 += new System.EventHandler(this.controlEditDisplayName1_TextChanged2);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.richTextBoxSrc);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.richTextBoxDat);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // richTextBoxDat
            // 
            resources.ApplyResources(this.richTextBoxDat, "richTextBoxDat");
            this.richTextBoxDat.Name = "richTextBoxDat";
            this.richTextBoxDat.LostFocus += new System.EventHandler(this.OnDatLostFocus);
            // 
            // EditorControlDeviceInterface
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.textBoxPLC);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.controlEditDisplayName1);
            this.Controls.Add(this.label3);
            this.Name = "EditorControlDeviceInterface";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private ControlEditDisplayName controlEditDisplayName1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxPLC;
        private System.Windows.Forms.RichTextBox richTextBoxSrc;
        private System.Windows.Forms.Timer textChangedTimerSrc;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Timer textChangedTimerDat;
        private System.Windows.Forms.RichTextBox richTextBoxDat;
    }
}
