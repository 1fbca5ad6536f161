namespace Syritia.Tci.UI.Controls
{
	partial class WelcomeControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeControl));
      this.informationTextLabel = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.viewCommunicationSettingsStepCheckBox = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // informationTextLabel
      // 
      resources.ApplyResources(this.informationTextLabel, "informationTextLabel");
      this.informationTextLabel.MaximumSize = new System.Drawing.Size(280, 250);
      this.informationTextLabel.MinimumSize = new System.Drawing.Size(280, 0);
      this.informationTextLabel.Name = "informationTextLabel";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.MaximumSize = new System.Drawing.Size(270, 0);
      this.label1.Name = "label1";
      // 
      // viewCommunicationSettingsStepCheckBox
      // 
      resources.ApplyResources(this.viewCommunicationSettingsStepCheckBox, "viewCommunicationSettingsStepCheckBox");
      this.viewCommunicationSettingsStepCheckBox.Checked = true;
      this.viewCommunicationSettingsStepCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.viewCommunicationSettingsStepCheckBox.MaximumSize = new System.Drawing.Size(260, 30);
      this.viewCommunicationSettingsStepCheckBox.MinimumSize = new System.Drawing.Size(200, 40);
      this.viewCommunicationSettingsStepCheckBox.Name = "viewCommunicationSettingsStepCheckBox";
      this.viewCommunicationSettingsStepCheckBox.UseVisualStyleBackColor = true;
      this.viewCommunicationSettingsStepCheckBox.CheckedChanged += new System.EventHandler(this.viewCommunicationSettingsStepCheckBox_CheckedChanged);
      // 
      // WelcomeControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.viewCommunicationSettingsStepCheckBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.informationTextLabel);
      this.Name = "WelcomeControl";
      this.ResumeLayout(false);
      this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label informationTextLabel;
		private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox viewCommunicationSettingsStepCheckBox;
	}
}
