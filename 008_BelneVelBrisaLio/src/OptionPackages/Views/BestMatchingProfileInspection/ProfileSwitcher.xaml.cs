/*
 * Code-behind for a dialog view whose only own logic is a click handler that reports a false
 * dialog result.
 */
using BelneVel.Common.WorkVisual;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Controls.DialogBase;

namespace BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection
{
    /// <summary>
    /// Interaktionslogik für ProfileSwitcher.xaml
    /// </summary>
    public partial class ProfileSwitcher : DialogBase, IClosableView
    {
        public ProfileSwitcher()
        {
            // Builds the controls declared in the XAML and wires their event handlers, including
            // the click handler below.
            this.InitializeComponent();
            
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // A false result tells the code that opened this dialog that the choice was not
            // confirmed.
            this.DialogResult = false;
        }
    }
}
