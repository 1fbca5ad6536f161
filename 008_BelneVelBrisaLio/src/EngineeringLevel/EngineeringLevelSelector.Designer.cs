namespace BelneVel.BrisaLio.EngineeringLevel
{
    public partial class EngineeringLevelSelector
    {
        private System.ComponentModel.IContainer components;

        private BelneVel.BrisaLio.Internal.EngineeringLevelControl engineeringLevelControl;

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
            this.engineeringLevelControl = new BelneVel.BrisaLio.Internal.EngineeringLevelControl();
            this.SuspendLayout();
            // 
            // engineeringLevelControl
            // 
            this.engineeringLevelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.engineeringLevelControl.Location = new System.Drawing.Point(0, 0);
            this.engineeringLevelControl.Name = "engineeringLevelControl";
            this.engineeringLevelControl.Size = new System.Drawing.Size(300, 300);
            this.engineeringLevelControl.TabIndex = 0;
            // 
            // EngineeringLevelSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.engineeringLevelControl);
            this.Name = "EngineeringLevelSelector";
            this.Size = new System.Drawing.Size(300, 300);
            this.ResumeLayout(false);
        }
    }
}
