using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.UpdateManager.MainWindow.View.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MonitoringControl : UserControl
    {
        public MonitoringControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Called before the ContextMenu is opened
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // Marking the event handled suppresses any context menu on this control.
            e.Handled = true;
            base.OnContextMenuOpening(e);
        }

        /// <summary>
        ///     Disables the ScrollIntoView feature when the logview button is clicked.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
