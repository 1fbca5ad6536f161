namespace Syritia.Fdt.OSUI.Controls
{
  partial class DtmCatalogControlContainer
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.dtmCatalogCtrl = new Syritia.Fdt.UI.Controls.DtmCatalogCtrl();
      this.SuspendLayout();
      // 
      // dtmCatalogCtrl
      // 
      this.dtmCatalogCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dtmCatalogCtrl.Location = new System.Drawing.Point(0, 0);
      this.dtmCatalogCtrl.Name = "dtmCatalogCtrl";
      this.dtmCatalogCtrl.Size = new System.Drawing.Size(421, 394);
      this.dtmCatalogCtrl.TabIndex = 1;
      // 
      // DtmCatalogControlContainer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.dtmCatalogCtrl);
      this.Name = "DtmCatalogControlContainer";
      this.Size = new System.Drawing.Size(421, 394);
      this.ResumeLayout(false);

    }

    #endregion

    private Syritia.Fdt.UI.Controls.DtmCatalogCtrl dtmCatalogCtrl;
  }
}
