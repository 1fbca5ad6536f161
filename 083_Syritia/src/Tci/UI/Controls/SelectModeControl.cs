/*
 * User control with two mutually exclusive radio buttons. The user's choice is written straight
 * into the InitializeRequiredPathOnly flag of the IInvocationInterface passed to Initialize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syritia.Tci.FdtConnector.XmlWrapper;
namespace Syritia.Tci.UI.Controls
{
	public class SelectModeControl : System.Windows.Forms.UserControl
	{
		#region Member-Definitions
		private IInvocationInterface invocationInterface = null;
		#endregion

		#region Ctor's
		
		public SelectModeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Event-Handler
		/// <summary>
		/// Only selectedPathRadioButton is wired to this handler. Checking the other button
		/// unchecks this one, so the handler also runs then and stores false.
		/// </summary>
		private void selectedPathRadioButton_CheckedChanged (object sender, System.EventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;

			if (radioButton != null)
			{
				invocationInterface.InitializeRequiredPathOnly = radioButton.Checked;
			}
		}
		#endregion

		/// <summary>
		/// The field is assigned before Checked is set, because changing Checked runs the handler
		/// above, and that handler writes back to the interface. A null interface throws
		/// ArgumentNullException. Afterwards the control fills its parent and starts hidden.
		/// </summary>
		public void Initialize (IInvocationInterface invocationInterface)
		{
			this.invocationInterface = invocationInterface;
			if (this.invocationInterface == null)
			{
				throw new ArgumentNullException("invocationInterface");
			}
			this.selectedPathRadioButton.Checked = this.invocationInterface.InitializeRequiredPathOnly;
			Dock = DockStyle.Fill;
			Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectModeControl));
			this.selectedPathRadioButton = new System.Windows.Forms.RadioButton();
			this.entireProjectRadioButton = new System.Windows.Forms.RadioButton();
			this.questionLabel1 = new System.Windows.Forms.Label();
			this.entireProjectTextLabel = new System.Windows.Forms.Label();
			this.selectedPathTextLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// selectedPathRadioButton
			// 
			this.selectedPathRadioButton.AccessibleDescription = null;
			this.selectedPathRadioButton.AccessibleName = null;
			resources.ApplyResources(this.selectedPathRadioButton, "selectedPathRadioButton");
			this.selectedPathRadioButton.BackgroundImage = null;
			this.selectedPathRadioButton.Name = "selectedPathRadioButton";
			this.selectedPathRadioButton.TabStop = true;
			this.selectedPathRadioButton.UseVisualStyleBackColor = true;
			this.selectedPathRadioButton.CheckedChanged += new System.EventHandler(this.selectedPathRadioButton_CheckedChanged);
			// 
			// entireProjectRadioButton
			// 
			this.entireProjectRadioButton.AccessibleDescription = null;
			this.entireProjectRadioButton.AccessibleName = null;
			resources.ApplyResources(this.entireProjectRadioButton, "entireProjectRadioButton");
			this.entireProjectRadioButton.BackgroundImage = null;
			this.entireProjectRadioButton.Checked = true;
			this.entireProjectRadioButton.Name = "entireProjectRadioButton";
			this.entireProjectRadioButton.TabStop = true;
			this.entireProjectRadioButton.UseVisualStyleBackColor = true;
			// 
			// questionLabel1
			// 
			this.questionLabel1.AccessibleDescription = null;
			this.questionLabel1.AccessibleName = null;
			resources.ApplyResources(this.questionLabel1, "questionLabel1");
			this.questionLabel1.MaximumSize = new System.Drawing.Size(295, 70);
			this.questionLabel1.MinimumSize = new System.Drawing.Size(0, 120);
			this.questionLabel1.Name = "questionLabel1";
			// 
			// entireProjectTextLabel
			// 
			this.entireProjectTextLabel.AccessibleDescription = null;
			this.entireProjectTextLabel.AccessibleName = null;
			resources.ApplyResources(this.entireProjectTextLabel, "entireProjectTextLabel");
			this.entireProjectTextLabel.Font = null;
			this.entireProjectTextLabel.MaximumSize = new System.Drawing.Size(250, 0);
			this.entireProjectTextLabel.Name = "entireProjectTextLabel";
			// 
			// selectedPathTextLabel
			// 
			this.selectedPathTextLabel.AccessibleDescription = null;
			this.selectedPathTextLabel.AccessibleName = null;
			resources.ApplyResources(this.selectedPathTextLabel, "selectedPathTextLabel");
			this.selectedPathTextLabel.Font = null;
			this.selectedPathTextLabel.MaximumSize = new System.Drawing.Size(250, 0);
			this.selectedPathTextLabel.Name = "selectedPathTextLabel";
			// 
			// $this
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.selectedPathTextLabel);
			this.Controls.Add(this.entireProjectTextLabel);
			this.Controls.Add(this.selectedPathRadioButton);
			this.Controls.Add(this.entireProjectRadioButton);
			this.Controls.Add(this.questionLabel1);
			this.Font = null;
			this.Name = "SelectModeControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Member-Definitions for Visual Studio Designer
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.RadioButton selectedPathRadioButton;
		private System.Windows.Forms.RadioButton entireProjectRadioButton;
		private System.Windows.Forms.Label questionLabel1;
		private System.Windows.Forms.Label entireProjectTextLabel;
		private System.Windows.Forms.Label selectedPathTextLabel;
		#endregion
	}
}
