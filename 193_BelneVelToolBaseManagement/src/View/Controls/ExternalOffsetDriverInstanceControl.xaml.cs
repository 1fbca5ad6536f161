/*
 * Code-behind for a WPF user control that loads its XAML content and selects the whole text of a
 * TextBox as soon as it takes focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.View.Controls
{
    /// <summary>
    /// Interaction logic for ExternalOffsetDriverInstanceControl.xaml
    /// </summary>
    public partial class ExternalOffsetDriverInstanceControl : System.Windows.Controls.UserControl
    {
        public ExternalOffsetDriverInstanceControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting all text on focus lets typing replace the whole value; senders that are not a
        /// TextBox are ignored.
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
