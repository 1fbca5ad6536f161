namespace BelneVel.BrisaLio.Controls
{
    public partial class BaseListView
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Timer timerReactOnSelItemChanged;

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
            this.components = new System.ComponentModel.Container();
            this.timerReactOnSelItemChanged = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerReactOnSelItemChanged
            // 
            this.timerReactOnSelItemChanged.Interval = 25;
            this.timerReactOnSelItemChanged.Tick += new System.EventHandler(this.TimerReactOnSelItemChangedTick);
            this.ResumeLayout(false);
        }
    }
}
