using System.Windows;
using Infragistics.Windows.DockManager;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace BelneVel.BrisaLioFramework.Implementation
{
    /// <summary>
    /// A control bar of the WPF user interface: a content pane of the main window's dock manager, headed by the
    /// caption, holding the control (a WinForms control is hosted).
    /// </summary>
    public class LandaliaControlBarPane : ControlBarFrame
    {
        public LandaliaControlBarPane(ControlBarConfiguration configuration, object control, Framework parent, XamDockManager dockManager)
            : base(configuration, control, parent)
        {
            this.Pane = new ContentPane { Header = this.Caption, Content = WpfHosting.Host(control), Tag = this };
            dockManager.AddPane(this.Pane);
        }

        /// <summary>
        /// Gets the pane the control bar shows in.
        /// </summary>
        public ContentPane Pane { get; }

        public override bool Visible
        {
            get
            {
                return this.Pane.Visibility == Visibility.Visible;
            }

            set
            {
                this.Pane.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        protected override void BringToFront()
        {
            this.Pane.Activate();
        }
    }
}
