namespace BelneVel.Diagnostics
{
    /// <summary>
    /// The diagnosis of the cell: one <see cref="RemoteControllerViewModel"/> for each checked controller that is online.
    /// </summary>
    public class CellDiagnosticsViewModel : ControllerListViewModel<RemoteControllerViewModel>
    {
    }
}
