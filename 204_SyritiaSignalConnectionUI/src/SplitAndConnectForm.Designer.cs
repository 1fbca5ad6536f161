using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  partial class SplitAndConnectForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Button ok;
    private Button cancel;
    private Label label1;
    private TextBox originalSignalTextBox;
    private Label label2;
    private TextBox splitToTextBox;
    private Label label3;
    private ListBox connectToListBox;

    /// <summary>
    /// Releases the resources used by the form.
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitAndConnectForm));
      this.ok = new System.Windows.Forms.Button();
      this.cancel = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.originalSignalTextBox = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.splitToTextBox = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.connectToListBox = new System.Windows.Forms.ListBox();
      this.SuspendLayout();
      // 
      // ok
      // 
      this.ok.AccessibleDescription = null;
      this.ok.AccessibleName = null;
      resources.ApplyResources(this.ok, "ok");
      this.ok.BackgroundImage = null;
      this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.ok.Font = null;
      this.ok.Name = "ok";
      this.ok.UseVisualStyleBackColor = true;
      // 
      // cancel
      // 
      this.cancel.AccessibleDescription = null;
      this.cancel.AccessibleName = null;
      resources.ApplyResources(this.cancel, "cancel");
      this.cancel.BackgroundImage = null;
      this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancel.Font = null;
      this.cancel.Name = "cancel";
      this.cancel.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AccessibleDescription = null;
      this.label1.AccessibleName = null;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Font = null;
      this.label1.Name = "label1";
      // 
      // originalSignalTextBox
      // 
      this.originalSignalTextBox.AccessibleDescription = null;
      this.originalSignalTextBox.AccessibleName = null;
      resources.ApplyResources(this.originalSignalTextBox, "originalSignalTextBox");
      this.originalSignalTextBox.BackgroundImage = null;
      this.originalSignalTextBox.Cursor = System.Windows.Forms.Cursors.Default;
      this.originalSignalTextBox.Font = null;
      this.originalSignalTextBox.Name = "originalSignalTextBox";
      this.originalSignalTextBox.ReadOnly = true;
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // 
      // splitToTextBox
      // 
      this.splitToTextBox.AccessibleDescription = null;
      this.splitToTextBox.AccessibleName = null;
      resources.ApplyResources(this.splitToTextBox, "splitToTextBox");
      this.splitToTextBox.BackgroundImage = null;
      this.splitToTextBox.Cursor = System.Windows.Forms.Cursors.Default;
      this.splitToTextBox.Font = null;
      this.splitToTextBox.Name = "splitToTextBox";
      this.splitToTextBox.ReadOnly = true;
      // 
      // label3
      // 
      this.label3.AccessibleDescription = null;
      this.label3.AccessibleName = null;
      resources.ApplyResources(this.label3, "label3");
      this.label3.Font = null;
      this.label3.Name = "label3";
      // 
      // connectToListBox
      // 
      this.connectToListBox.AccessibleDescription = null;
      this.connectToListBox.AccessibleName = null;
      resources.ApplyResources(this.connectToListBox, "connectToListBox");
      this.connectToListBox.BackgroundImage = null;
      this.connectToListBox.Font = null;
      this.connectToListBox.FormattingEnabled = true;
      this.connectToListBox.Name = "connectToListBox";
      this.connectToListBox.DoubleClick += new System.EventHandler(this.connectToListBox_DoubleClick);
      // 
      // SplitAndConnectForm
      // 
      this.AcceptButton = this.ok;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.CancelButton = this.cancel;
      this.Controls.Add(this.connectToListBox);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.splitToTextBox);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.originalSignalTextBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.cancel);
      this.Controls.Add(this.ok);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SplitAndConnectForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
