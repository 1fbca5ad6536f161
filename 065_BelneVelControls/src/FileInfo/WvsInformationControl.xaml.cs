/*
 * Code-behind for a user control that puts keyboard focus into ProjectDescriptionTextBox once the
 * control has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Controls.FileInfo
{
    public partial class WvsInformationControl : UserControl
    {
        public WvsInformationControl()
        {
            InitializeComponent();
            // Focus is set on Loaded, when the control is in a shown element tree.
            Loaded += WvsInformationControlLoaded;
        }

        private void WvsInformationControlLoaded( object sender, RoutedEventArgs e )
        {
            if (ProjectDescriptionTextBox.Focusable)
            {
                ProjectDescriptionTextBox.Focus();
            }  
        }
    }
}
