using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  partial class SearchSignalForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Button buttonOK;
    private Button cancelButton;
    private ListView signalListView;
    private ColumnHeader AdapterColumnHeader;
    private ColumnHeader signalColumnHeader;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchSignalForm));
      this.buttonOK = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.signalListView = new System.Windows.Forms.ListView();
      this.AdapterColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.signalColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // signalListView
      // 
      this.signalListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.AdapterColumnHeader,
            this.signalColumnHeader});
      this.signalListView.FullRowSelect = true;
      this.signalListView.GridLines = true;
      this.signalListView.HideSelection = false;
      resources.ApplyResources(this.signalListView, "signalListView");
      this.signalListView.MultiSelect = false;
      this.signalListView.Name = "signalListView";
      this.signalListView.UseCompatibleStateImageBehavior = false;
      this.signalListView.View = System.Windows.Forms.View.Details;
      this.signalListView.SelectedIndexChanged += new System.EventHandler(this.signalListView_SelectedIndexChanged);
      this.signalListView.DoubleClick += new System.EventHandler(this.signalListView_DoubleClick);
      // 
      // AdapterColumnHeader
      // 
      resources.ApplyResources(this.AdapterColumnHeader, "AdapterColumnHeader");
      // 
      // signalColumnHeader
      // 
      resources.ApplyResources(this.signalColumnHeader, "signalColumnHeader");
      // 
      // SearchSignalForm
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.signalListView);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SearchSignalForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);

    }

    #endregion
  }
}
