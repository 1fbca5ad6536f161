namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  partial class CP5614SuccessPage
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label hint1;
    private System.Windows.Forms.Label title;

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CP5614SuccessPage));
      this.hint1 = new System.Windows.Forms.Label();
      this.title = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // hint1
      // 
      resources.ApplyResources(this.hint1, "hint1");
      this.hint1.Name = "hint1";
      // 
      // title
      // 
      resources.ApplyResources(this.title, "title");
      this.title.Name = "title";
      // 
      // CP5614SuccessPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.hint1);
      this.Controls.Add(this.title);
      this.Name = "CP5614SuccessPage";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
