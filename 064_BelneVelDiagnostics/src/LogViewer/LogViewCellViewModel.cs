/*
 * Controller list view model for log view controller view models, adding no members.
 */
namespace BelneVel.Diagnostics.LogViewer
{
    public class LogViewCellViewModel : ControllerListViewModel<LogViewControllerViewModel>
    {
    }
}
