/*
 * Code-behind for a user control that does nothing beyond loading its XAML-defined content when
 * constructed.
 */
using System.Windows.Controls;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    /// <summary>
    /// Interaktionslogik für AccessRightsChooser.xaml.
    /// </summary>
    public partial class AccessRightsChooser : UserControl
    {
        public AccessRightsChooser()
        {
            this.InitializeComponent();
        }
    }
}
