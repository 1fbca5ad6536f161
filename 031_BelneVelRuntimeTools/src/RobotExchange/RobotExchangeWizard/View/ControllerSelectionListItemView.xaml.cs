/*
 * Code-behind that only loads the XAML layout of a controller selection list item.
 */
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View
{
    public partial class ControllerSelectionListItemView : UserControl
    {
        public ControllerSelectionListItemView()
        {
            InitializeComponent();
        }
    }
}
