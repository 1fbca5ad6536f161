namespace Syritia.Tci.UI.Controls
{
	partial class DtmSelectionControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtmSelectionControl));
      this.questionLabel1 = new System.Windows.Forms.Label();
      this.dtmProxiesListView = new System.Windows.Forms.ListView();
      this.selectDtmForAllInstancesCheckBox = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // questionLabel1
      // 
      resources.ApplyResources(this.questionLabel1, "questionLabel1");
      this.questionLabel1.MaximumSize = new System.Drawing.Size(295, 60);
      this.questionLabel1.Name = "questionLabel1";
      // 
      // dtmProxiesListView
      // 
      resources.ApplyResources(this.dtmProxiesListView, "dtmProxiesListView");
      this.dtmProxiesListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("dtmProxiesListView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("dtmProxiesListView.Items1")))});
      this.dtmProxiesListView.MultiSelect = false;
      this.dtmProxiesListView.Name = "dtmProxiesListView";
      this.dtmProxiesListView.UseCompatibleStateImageBehavior = false;
      this.dtmProxiesListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.dtmProxysListView_ItemSelectionChanged);
      // 
      // selectDtmForAllInstancesCheckBox
      // 
      resources.ApplyResources(this.selectDtmForAllInstancesCheckBox, "selectDtmForAllInstancesCheckBox");
      this.selectDtmForAllInstancesCheckBox.Checked = true;
      this.selectDtmForAllInstancesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.selectDtmForAllInstancesCheckBox.Name = "selectDtmForAllInstancesCheckBox";
      this.selectDtmForAllInstancesCheckBox.UseVisualStyleBackColor = true;
      this.selectDtmForAllInstancesCheckBox.CheckedChanged += new System.EventHandler(this.selectDtmForAllInstancesCheckBox_CheckedChanged);
      // 
      // DtmSelectionControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.selectDtmForAllInstancesCheckBox);
      this.Controls.Add(this.dtmProxiesListView);
      this.Controls.Add(this.questionLabel1);
      this.Name = "DtmSelectionControl";
      this.ResumeLayout(false);
      this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label questionLabel1;
    private System.Windows.Forms.ListView dtmProxiesListView;
    private System.Windows.Forms.CheckBox selectDtmForAllInstancesCheckBox;

	}
}
