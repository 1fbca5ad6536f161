using System.Windows;
using BelneVel.Common.LogicalDisplays;
using System.Windows.Input;


namespace BelneVel.Vrp.MainWindow
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml
    /// 
    /// </summary>
    public partial class DialogWindow : Window, ICloseablePanel
    {
        public DialogWindow(Window owner, UIElement content, string caption)
        {
            // This is needed for proper clean-up order (us closing before owner => good;
            // owner closing before us => bad) when closing the VRP application, because
            // that happens through owner closing.
            Owner = owner;

            InitializeComponent();

            contentPanel.Content = content;
            lbCaption.Content = caption;
        }

        public void RequestClose()
        {
            Close();
        }

        /// <summary>
        /// This window closes itself through RequestClose, so handlers are dropped and the event is
        /// never raised.
        /// </summary>
        public event System.EventHandler CloseRequested
        {
            add { /* NOP */ }
            remove { /* NOP */ }
        }   // ICloseablePanel.CloseRequested

        private void CaptionMouseLeftButtonDown(object sender,
                                                MouseButtonEventArgs e)
        {
            // Only a single click starts dragging the borderless window by its caption; a
            // double-click does not.
            if (e.ClickCount == 1)
                DragMove();
        }
    }
}
