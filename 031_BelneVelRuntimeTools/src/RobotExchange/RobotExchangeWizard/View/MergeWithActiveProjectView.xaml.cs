/*
 * Code-behind that only loads the XAML layout of the merge-with-active-project page.
 */
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View
{
    public partial class MergeWithActiveProjectView : UserControl
    {
        public MergeWithActiveProjectView()
        {
            InitializeComponent();
        }
    }
}
