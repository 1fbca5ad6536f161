// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>A label that places itself beside the control it labels (at the offset DX/DY).</summary>
    public class AutoLabel : Label
    {
        private Control labeledControl;
        private AutoLabelPosition position = AutoLabelPosition.Left;
        private int dx;
        private int dy;

        public int DX { get => this.dx; set { this.dx = value; this.Place(); } }

        public int DY { get => this.dy; set { this.dy = value; this.Place(); } }

        public AutoLabelPosition Position { get => this.position; set { this.position = value; this.Place(); } }

        public Control LabeledControl
        {
            get => this.labeledControl;
            set
            {
                if (this.labeledControl != null)
                {
                    this.labeledControl.LocationChanged -= this.OnLabeledControlMoved;
                }

                this.labeledControl = value;
                if (this.labeledControl != null)
                {
                    this.labeledControl.LocationChanged += this.OnLabeledControlMoved;
                }

                this.Place();
            }
        }

        private void OnLabeledControlMoved(object sender, System.EventArgs e) => this.Place();

        private void Place()
        {
            var control = this.labeledControl;
            if (control == null)
            {
                return;
            }

            switch (this.position)
            {
                case AutoLabelPosition.Left:
                    this.Location = new System.Drawing.Point(control.Left - this.Width + this.dx, control.Top + this.dy);
                    break;
                default:
                    this.Location = new System.Drawing.Point(control.Left + this.dx, control.Top - this.Height + this.dy);
                    break;
            }
        }
    }
}
