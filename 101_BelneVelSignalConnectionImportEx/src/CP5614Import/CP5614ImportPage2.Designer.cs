namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  partial class CP5614ImportPage2
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TreeView treeView1;
    private System.Windows.Forms.ProgressBar progressBarDevices;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Label progressLabel;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CP5614ImportPage2));
      this.treeView1 = new System.Windows.Forms.TreeView();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.progressBarDevices = new System.Windows.Forms.ProgressBar();
      this.progressLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // treeView1
      // 
      this.treeView1.HideSelection = false;
      resources.ApplyResources(this.treeView1, "treeView1");
      this.treeView1.ImageList = this.imageList1;
      this.treeView1.Name = "treeView1";
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "Sign008.ico");
      this.imageList1.Images.SetKeyName(1, "Sign004.ico");
      this.imageList1.Images.SetKeyName(2, "Sign007.ico");
      // 
      // progressBarDevices
      // 
      resources.ApplyResources(this.progressBarDevices, "progressBarDevices");
      this.progressBarDevices.Name = "progressBarDevices";
      this.progressBarDevices.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      // 
      // progressLabel
      // 
      resources.ApplyResources(this.progressLabel, "progressLabel");
      this.progressLabel.BackColor = System.Drawing.Color.White;
      this.progressLabel.Name = "progressLabel";
      // 
      // CP5614ImportPage2
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.progressLabel);
      this.Controls.Add(this.progressBarDevices);
      this.Controls.Add(this.treeView1);
      this.Name = "CP5614ImportPage2";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
