/*
 * Code-behind for the UserPdi view; the constructor only loads its XAML layout.
 */
using BelneVel.RuntimeTools.SafetyParameterViewer.SctlInfo;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.UserPdi
{
    /// <summary>
    /// Interaction logic for UserPdiView.xaml
    /// </summary>
    public partial class UserPdiView : SafetyParameterViewBase
    {
        public UserPdiView()
        {
            InitializeComponent();
        }
    }
}
