// ReSharper disable once CheckNamespace
namespace BelneVel.CatalogEditor.Gui
{
	partial class ControlEditLittleParameter : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.validationTextBox1 = new ValidationTextBox();
			this.validationTextBox2 = new ValidationTextBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new System.Drawing.Point(126, 3);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(100, 21);
			this.comboBox1.TabIndex = 2;
			this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
			// 
			// errorProvider1
			// 
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider1.ContainerControl = this;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(232, 6);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(15, 14);
			this.checkBox1.TabIndex = 4;
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// validationTextBox1
			// 
			this.validationTextBox1.IsContentValid = false;
			this.validationTextBox1.Location = new System.Drawing.Point(4, 3);
			this.validationTextBox1.Name = "validationTextBox1";
			this.validationTextBox1.Size = new System.Drawing.Size(100, 20);
			this.validationTextBox1.TabIndex = 1;
			this.validationTextBox1.TextChanged += new System.EventHandler(this.validationTextBox1_TextChanged);
			// 
			// validationTextBox2
			// 
			this.validationTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.validationTextBox2.IsContentValid = false;
			this.validationTextBox2.Location = new System.Drawing.Point(232, 3);
			this.validationTextBox2.Name = "validationTextBox2";
			this.validationTextBox2.Size = new System.Drawing.Size(198, 20);
			this.validationTextBox2.TabIndex = 3;
			this.validationTextBox2.TextChanged += new System.EventHandler(this.validationTextBox2_TextChanged);
			// 
			// ControlEditLittleParameter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.validationTextBox1);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.validationTextBox2);
			this.MinimumSize = new System.Drawing.Size(400, 26);
			this.Name = "ControlEditLittleParameter";
			this.Size = new System.Drawing.Size(455, 26);
			this.Click += new System.EventHandler(this.ControlEditLittleParameter_Click);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private ValidationTextBox validationTextBox1;
		private System.Windows.Forms.CheckBox checkBox1;
		private ValidationTextBox validationTextBox2;
	}
}
