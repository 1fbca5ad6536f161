/*
 * Code-behind of a user control that stops bring-into-view requests coming from its content.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.WorkVisual.Trace.Analysis.View.Controls
{
    /// <summary>
    /// Interaction logic for TraceMotionInfoControl.xaml
    /// </summary>
    public partial class TraceMotionInfoControl : UserControl
    {
        public TraceMotionInfoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marking the request handled stops it routing upward, so an enclosing ScrollViewer does
        /// not scroll to the requesting element.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
