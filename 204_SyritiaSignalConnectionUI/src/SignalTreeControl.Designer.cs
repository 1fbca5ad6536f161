using System.Windows.Forms;
using System.ComponentModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  /// <summary>
  /// Signal tree user control.
  /// </summary>
  partial class SignalTreeControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private ImageList stateImageList;
    private TreeView treeAdapter;

    /// <summary>
    /// Releases the resources used by the control.
    /// </summary>
    /// <param name="disposing">True to release managed resources as well.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalTreeControl));
      this.stateImageList = new System.Windows.Forms.ImageList(this.components);
      this.treeAdapter = new System.Windows.Forms.TreeView();
      this.SuspendLayout();
      // 
      // stateImageList
      // 
      this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImageList.ImageStream")));
      this.stateImageList.TransparentColor = System.Drawing.Color.Cyan;
      this.stateImageList.Images.SetKeyName(0, "Empty");
      this.stateImageList.Images.SetKeyName(1, "ClosedFolder");
      this.stateImageList.Images.SetKeyName(2, "OpenFolder");
      // 
      // treeAdapter
      // 
      resources.ApplyResources(this.treeAdapter, "treeAdapter");
      this.treeAdapter.HideSelection = false;
      this.treeAdapter.Name = "treeAdapter";
      this.treeAdapter.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeAdapter_AfterCollapse);
      this.treeAdapter.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeAdapter_AfterExpand);
      this.treeAdapter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeAdapter_AfterSelect);
      this.treeAdapter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeAdapter_MouseClick);
      // 
      // SignalTreeControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.treeAdapter);
      this.Name = "SignalTreeControl";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
