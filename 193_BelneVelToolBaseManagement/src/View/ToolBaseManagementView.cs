using System.Windows.Controls;
using BelneVel.ToolBaseManagement.ViewModel;

namespace BelneVel.ToolBaseManagement.View
{
    /// <summary>
    /// Editor view of the tool and base management; the container supplies its view model.
    /// </summary>
    public class ToolBaseManagementView : UserControl
    {
        public ToolBaseManagementView(ToolBaseManagementViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
