/*
 * Code-behind for the editable frame control: it loads its XAML content and, on focus, selects the
 * full text of the focused TextBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.View.Controls
{
    /// <summary>
    /// Shows an editable frame
    /// </summary>
    public partial class FrameControl : System.Windows.Controls.UserControl
    {
        public FrameControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Senders other than a TextBox are left untouched, so the handler can be attached to any
        /// element.
        /// </summary>
        private void OnGotFocus(Object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textbox)
            {
                textbox.SelectAll();
            }
        }
    }
}
