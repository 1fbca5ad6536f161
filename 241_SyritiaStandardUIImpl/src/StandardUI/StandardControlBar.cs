using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// A control bar of the WinForms user interface: a panel docked at the configured side of the main window, with
    /// the caption above the control.
    /// </summary>
    public class StandardControlBar : ControlBarFrame
    {
        public StandardControlBar(ControlBarConfiguration configuration, Control control, Framework parent)
            : base(configuration, control, parent)
        {
            this.Panel = new Panel { Dock = configuration.DefaultDockStyle, Width = 250, Height = 200, Name = configuration.SystemName };
            control.Dock = DockStyle.Fill;
            this.Panel.Controls.Add(control);
            this.Panel.Controls.Add(new Label { Text = this.Caption, Dock = DockStyle.Top, Height = 20 });
        }

        /// <summary>
        /// Gets the panel the control bar shows in.
        /// </summary>
        public Panel Panel { get; }

        public override bool Visible
        {
            get
            {
                return this.Panel.Visible;
            }

            set
            {
                this.Panel.Visible = value;
            }
        }

        protected override void BringToFront()
        {
            ((Control)this.Control).Focus();
        }
    }
}
