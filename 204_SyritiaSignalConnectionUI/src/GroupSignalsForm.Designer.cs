using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  partial class GroupSignalsForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Label label2;
    private Button Ok;
    private Button Cancel;
    private ListBox listBoxGroupTo;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupSignalsForm));
      this.label2 = new System.Windows.Forms.Label();
      this.Ok = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      this.listBoxGroupTo = new System.Windows.Forms.ListBox();
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // 
      // Ok
      // 
      this.Ok.AccessibleDescription = null;
      this.Ok.AccessibleName = null;
      resources.ApplyResources(this.Ok, "Ok");
      this.Ok.BackgroundImage = null;
      this.Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Ok.Font = null;
      this.Ok.Name = "Ok";
      this.Ok.UseVisualStyleBackColor = true;
      // 
      // Cancel
      // 
      this.Cancel.AccessibleDescription = null;
      this.Cancel.AccessibleName = null;
      resources.ApplyResources(this.Cancel, "Cancel");
      this.Cancel.BackgroundImage = null;
      this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Cancel.Font = null;
      this.Cancel.Name = "Cancel";
      this.Cancel.UseVisualStyleBackColor = true;
      // 
      // listBoxGroupTo
      // 
      this.listBoxGroupTo.AccessibleDescription = null;
      this.listBoxGroupTo.AccessibleName = null;
      resources.ApplyResources(this.listBoxGroupTo, "listBoxGroupTo");
      this.listBoxGroupTo.BackgroundImage = null;
      this.listBoxGroupTo.Font = null;
      this.listBoxGroupTo.FormattingEnabled = true;
      this.listBoxGroupTo.Name = "listBoxGroupTo";
      this.listBoxGroupTo.DoubleClick += new System.EventHandler(this.listBoxGroupTo_DoubleClick);
      // 
      // GroupSignalsForm
      // 
      this.AcceptButton = this.Ok;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.CancelButton = this.Cancel;
      this.Controls.Add(this.listBoxGroupTo);
      this.Controls.Add(this.Cancel);
      this.Controls.Add(this.Ok);
      this.Controls.Add(this.label2);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GroupSignalsForm";
      this.ShowIcon = false;
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
