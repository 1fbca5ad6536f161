using System.Windows.Forms;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// A control bar as its configuration names it, holding its control. A user interface shows it through the
    /// abstract members.
    /// </summary>
    public abstract class ControlBarFrame : IControlBarFrame2, IFrameworkWindow2
    {
        protected ControlBarFrame(ControlBarConfiguration configuration, object control, Framework parent)
        {
            this.SystemName = configuration.SystemName;
            this.Caption = string.IsNullOrEmpty(configuration.Caption) ? configuration.SystemName : configuration.Caption;
            this.DockStyle = configuration.DefaultDockStyle;
            this.Control = control;
            this.Parent = parent;
        }

        public string Caption { get; }

        public object Control { get; }

        public DockStyle DockStyle { get; }

        public string SystemName { get; }

        public abstract bool Visible { get; set; }

        /// <summary>
        /// Gets the context the commands of the control bar run in: its system name.
        /// </summary>
        public string WindowContext
        {
            get
            {
                return this.SystemName;
            }
        }

        protected Framework Parent { get; }

        /// <summary>
        /// Shows the control bar, brings it to the front and makes it the current control bar.
        /// </summary>
        public virtual void Activate()
        {
            this.Visible = true;
            this.BringToFront();
            this.Parent.OnControlBarActivated(this);
        }

        protected abstract void BringToFront();
    }
}
