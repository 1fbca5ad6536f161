using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.WorkOnlineWorkVisual.OptionPage
{
    public partial class WorkOnlineOptionsPage
    {
        // Required designer variable.
        private IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost;

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            ///
            /// Create Objects
            ///
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();

            // 
            // elementHost
            // 
            this.elementHost.Dock = DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Margin = new Padding(5);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(440, 320);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = null;

            // 
            // WorkOnlineOptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = "WorkOnlineOptionsPage";
            this.Size = new System.Drawing.Size(440, 320);
            this.ResumeLayout(false);
        }
    }
}
